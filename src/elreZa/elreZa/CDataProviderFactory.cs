/*
 * Empty disposable type: construction and both Dispose overloads do nothing beyond suppressing
 * finalization.
 */
using System;
using System.Runtime.InteropServices;

public class CDataProviderFactory : IDisposable
{
public CDataProviderFactory()
{
}

protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
{
}

public void Dispose()
{
	Dispose(true);
	GC.SuppressFinalize(this);
}
}
