/*
 * A plain pair of a code string and a numeric identifier.
 */
using System.Windows;
using System.Windows.Controls;

namespace GarreLix.Documents.Models
{
    public class CodeRecord
    {
        public string Code;
        public long Identifier;
    }
}
