/*
 * Wraps a native OdDbMTextFragment in a sealed managed class whose internal constructor takes a
 * buffer pointer and always passes true as the base's second argument.
 */
using System;
using Teigha.Runtime;
using Teigha.Core;
using Drawing = System.Drawing;

namespace Teigha.DatabaseServices
{
    #region MTextFragment

    /// <summary>
    /// Represents an MText fragment for extraction across an entire paragraph.
    /// </summary>
    [Wrapper("OdDbMTextFragment")]
    public sealed class MTextFragment : DisposableWrapper
    {
        internal unsafe OdDbMTextFragment* GetImpObj()
        {
            OdDbMTextFragment* ret = (OdDbMTextFragment*)UnmanagedObject.ToPointer();
            // Holds this wrapper alive until the pointer cast completes.
            GC.KeepAlive(this);
            return ret;
        }

        internal MTextFragment(IntPtr buffer) : base(buffer, true)
        {
        }
    }
    #endregion
}
