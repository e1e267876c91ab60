/*
 * Declares a callback type that takes one DocumentNode and returns nothing.
 */
using System.Windows;
using GarreLix.Documents.Models;

namespace GarreLix.Documents
{
    public delegate void TreeBuildCallback(DocumentNode node);
}
