/*
 * Holds Int64 sentinel offsets and a size limit as compile-time constants.
 */
#region Using Directives

using System;

#endregion


namespace GarreLix.BPlusTree64
{
  public class BTreeConstants
  {
    public const Int64 InvalidOffset = -1L;               //0xFFFFFFFFFFFFFFFF;
    public const Int64 MinInt32 = -2147483648L;           //0xFFFFFFFF80000000;
    /// <summary>
    /// Shares -1 with InvalidOffset, so a comparison cannot tell the two apart.
    /// </summary>
    public const Int64 NullPointer = -1;                     //0xFFFFFFFFFFFFFFFF
    public const Int64 DeletedOffset = -2;                      //0xFFFFFFFFFFFFFFFE
    public const Int64 EmptyOffset = 0;                      //0x0000000000000000
    public const Int64 BitFlagLimit = 1024L * 1024L * 1024L;   //0x40000000
  }

}
