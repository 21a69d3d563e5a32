/*
 * Wraps a native OdDbRay in a managed Ray curve, built from an unmanaged pointer with an
 * autoDelete flag.
 */
using System;
using Teigha.Runtime;
using Teigha.Core;
using Drawing = System.Drawing;
using System.Runtime.InteropServices;

namespace Teigha.DatabaseServices
{
    #region Ray

    [Wrapper("AcDbRay")]
    public partial class Ray : Curve
    {
        protected internal Ray(IntPtr unmanagedObjPtr, [MarshalAs(UnmanagedType.U1)] bool autoDelete)
            : base(unmanagedObjPtr, autoDelete)
        {
        }

        internal unsafe OdDbRay* GetImpObj()
        {
            OdDbRay* ret = (OdDbRay*)UnmanagedObject.ToPointer();
            // Prevents collection of this wrapper before the native pointer is returned.
            GC.KeepAlive(this);
            return ret;
        }
    }
    #endregion
}
