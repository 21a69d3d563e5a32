/*
 * Wraps a native OdDbMText entity in a managed MText class derived from Entity. Instances are
 * built from an existing unmanaged pointer, and internal code reads that pointer back as a typed
 * native pointer.
 */
using System;
using Teigha.Core;
using Teigha.Runtime;
using System.ComponentModel;
using Teigha.ComponentModel;
using System.Runtime.InteropServices;
using Teigha.Geometry;

namespace Teigha.DatabaseServices
{
    #region MText
    /// <summary>
    /// Represents an MText (multiline or paragraph text) entity.
    /// </summary>
    [TypeDescriptionProvider("Teigha.ComponentModel.TypeDescriptionProvider`1[[Teigha.DatabaseServices.MText, TD_Mgd]], TD_Mgd")]
    [Wrapper("AcDbMText")]
    public partial class MText : Entity
    {
        internal unsafe OdDbMText* GetImpObj()
        {
            OdDbMText* ret = (OdDbMText*)UnmanagedObject.ToPointer();
            // Keeps this wrapper reachable until the pointer has been read, so it cannot be
            // garbage-collected partway through the call.
            GC.KeepAlive(this);
            return ret;
        }

        protected internal MText(IntPtr unmanagedObjPtr, [MarshalAs(UnmanagedType.U1)] bool autoDelete)
            : base(unmanagedObjPtr, autoDelete)
        {
        }
    }
    #endregion
}
