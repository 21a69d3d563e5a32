/*
 * Holds a native IcCuiObject pointer given by internal callers and returns it through GetImpObj;
 * disposing sets the pointer to null, after which GetImpObj returns null.
 */
using System;
using System.Runtime.InteropServices;
namespace LanlaZa.Internal.Windows;
public class CuiObject : ICuiObject, IDisposable
{
    private unsafe IcCuiObject* _CuiObject;
    private unsafe void ReleaseObject()
    {
        _CuiObject = null;
    }
    internal unsafe CuiObject()
    {
        _CuiObject = null;
    }
    internal unsafe CuiObject(IcCuiObject* cuiObject)
    {
        _CuiObject = cuiObject;
    }
    internal unsafe IcCuiObject* GetImpObj()
    {
        return _CuiObject;
    }
    /// <summary>
    /// Only disposing true clears the pointer; with false this method does nothing.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing) ReleaseObject();
    }
    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
}
