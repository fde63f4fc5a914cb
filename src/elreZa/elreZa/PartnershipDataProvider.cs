/*
 * Owns a 4-byte native subcontractor reference. On Dispose or finalization, FreeImpl destroys the
 * reference, deletes the block and then clears the pointer, so a second release does nothing.
 */
using System;
using System.Runtime.InteropServices;

public class PartnershipDataProvider : ISubcontractorPartnershipDataProvider1, IDisposable
{
private unsafe PartnershipDataProviderImpl* m_pImpl;

~PartnershipDataProvider()
{
	Dispose(false);
}

private void OnDispose()
{
	FreeImpl();
}

private unsafe void FreeImpl()
{
	PartnershipDataProviderImpl* pImpl = m_pImpl;
	if(pImpl != null)
	{
		NativeMethods.DestroySubcontractorRef((NativeSubcontractorRef*)pImpl);
		NativeMethods.delete(pImpl, 4u);
	}
	m_pImpl = null;
	GC.KeepAlive(this);
}

protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
{
	if(bDisposing)
	{
		OnDispose();
	}
	else
	{
		FreeImpl();
	}
}

public void Dispose()
{
	Dispose(true);
	GC.SuppressFinalize(this);
}
}
