/*
 * Iterates the EC sale entries of a submission context and skips any entry whose total is zero.
 * Initialise allocates a 20-byte native block, and GetECSaleRange writes the current position at
 * offset 12 and the end at offset 4. MoveNext binds the sale reference at offset 16 to the current
 * entry and advances by 4. TotalValueOfSupplies reads through that reference.
 */
using System;
using System.Runtime.InteropServices;

public partial class ECSaleDataProvider : IECSaleDataProvider1, IIterator1, IDisposable
{
private unsafe CSubmissionContext* m_pContext;
private unsafe ECSaleDataProviderImpl* m_pImpl;

~ECSaleDataProvider()
{
	Dispose(false);
}

private void OnDispose()
{
	FreeImpl();
}

public virtual unsafe double TotalValueOfSupplies
{
get
{
	// Returns 0.0 when the reference slot holds no sale, as happens after MoveNext has run past
	// the end and reassigned it 0.
	NativeECSaleRef* pSale = (NativeECSaleRef*)((byte*)m_pImpl + 16);
	if(NativeMethods.HasECSale(pSale))
	{
		double dfValue = NativeMethods.GetTotalValueOfSupplies(NativeMethods.GetECSale(pSale));
		GC.KeepAlive(this);
		return dfValue;
	}
	GC.KeepAlive(this);
	return 0.0;
}
}
public virtual unsafe bool MoveNext()
{
	ECSaleDataProviderImpl* pImpl = m_pImpl;
	bool bResult;
	uint current = *(uint*)((byte*)pImpl + 12);
	if(current != *(uint*)((byte*)pImpl + 4))
	{
		bResult = true;
		NativeMethods.AssignECSaleRef((NativeECSaleRef*)((byte*)pImpl + 16), current);
		*(int*)((byte*)m_pImpl + 12) += 4;
		NativeECSaleRef* pSale = (NativeECSaleRef*)((byte*)m_pImpl + 16);
		// A sale totalling exactly 0.0 is skipped by recursing. With totals 5, 0 and 7, the first
		// call stops on 5, the second passes the 0 entry and stops on 7, and the third returns
		// false.
		if(NativeMethods.HasECSale(pSale) && NativeMethods.GetTotalValueOfSupplies(NativeMethods.GetECSale(pSale)) == 0.0)
		{
			bResult = MoveNext();
		}
		GC.KeepAlive(this);
		return bResult;
	}
	NativeMethods.AssignECSaleRef((NativeECSaleRef*)((byte*)pImpl + 16), 0);
	GC.KeepAlive(this);
	return false;
}

public unsafe void Initialise(/*native*/ CSubmissionContext* pContext)
{
	m_pContext = pContext;
	ECSaleDataProviderImpl* pImpl = (ECSaleDataProviderImpl*)NativeMethods.@new(20u);
	NativeMethods.GetECSaleRange(pContext, (uint*)((byte*)pImpl + 12), (uint*)((byte*)pImpl + 4));
	m_pImpl = pImpl;
	GC.KeepAlive(this);
}

private unsafe void FreeImpl()
{
	ECSaleDataProviderImpl* pImpl = m_pImpl;
	if(pImpl != null)
	{
		NativeMethods.AssignECSaleRef((NativeECSaleRef*)((byte*)pImpl + 16), 0);
		NativeMethods.delete(pImpl, 20u);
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
