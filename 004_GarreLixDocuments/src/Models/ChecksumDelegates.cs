/*
 * Declares two delegate types, each taking a value string and a second string; ChecksumFunc
 * returns a string.
 */
using System.Windows;

namespace GarreLix.Documents.Models
{
    public delegate string ChecksumFunc(string value, string context);
    public delegate void ChecksumAction(string value, string Domain);
}
