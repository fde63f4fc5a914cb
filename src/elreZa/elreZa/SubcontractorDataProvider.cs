/*
 * Iterates the subcontractors of a submission context and exposes the current one's names and UTR,
 * acting as its own iterator and address. Initialise allocates a 20-byte native block, and
 * GetSubcontractorRange writes the current position at offset 12 and the end at offset 4. MoveNext
 * binds the reference at offset 16 to the current entry and advances by 4, and the name and UTR
 * getters read through that reference. Title, Telephone and every address line return empty
 * strings.
 */
using System;
using System.Runtime.InteropServices;

public partial class SubcontractorDataProvider : ISubcontractorDataProvider1, IIterator1, IAddress1, IDisposable
{
private unsafe CSubmissionContext* m_pContext;
private PartnershipDataProvider m_pPartnership;
private unsafe SubcontractorDataProviderImpl* m_pImpl;

~SubcontractorDataProvider()
{
	Dispose(false);
}

private void OnDispose()
{
	FreeImpl();
}

public virtual string Title
{
get
{
	return "";
}
}
public virtual unsafe string Forename
{
get
{
	// Meaningful only after MoveNext has returned true. Each call copies the native text into a
	// new managed string.
	string strValue = new string(NativeMethods.GetForename(NativeMethods.GetSubcontractor((NativeSubcontractorRef*)((byte*)m_pImpl + 16))));
	GC.KeepAlive(this);
	return strValue;
}
}
public virtual unsafe string Surname
{
get
{
	string strValue = new string(NativeMethods.GetSurname(NativeMethods.GetSubcontractor((NativeSubcontractorRef*)((byte*)m_pImpl + 16))));
	GC.KeepAlive(this);
	return strValue;
}
}
public virtual unsafe string UTR
{
get
{
	string strValue = new string(NativeMethods.GetUTR(NativeMethods.GetSubcontractor((NativeSubcontractorRef*)((byte*)m_pImpl + 16))));
	GC.KeepAlive(this);
	return strValue;
}
}
public virtual IAddress1 Address
{
get
{
	return this;
}
}
public virtual string Telephone
{
get
{
	return "";
}
}
public virtual unsafe bool MoveNext()
{
	SubcontractorDataProviderImpl* pImpl = m_pImpl;
	uint current = *(uint*)((byte*)pImpl + 12);
	// When the cursor reaches the end, the reference is reassigned 0 and false is returned. Unlike
	// the EC sale iterator, this one skips no entry.
	if(current != *(uint*)((byte*)pImpl + 4))
	{
		NativeMethods.AssignSubcontractorRef((NativeSubcontractorRef*)((byte*)pImpl + 16), current);
		*(int*)((byte*)m_pImpl + 12) += 4;
		GC.KeepAlive(this);
		return true;
	}
	NativeMethods.AssignSubcontractorRef((NativeSubcontractorRef*)((byte*)pImpl + 16), 0);
	GC.KeepAlive(this);
	return false;
}

public virtual string Line1
{
get
{
	return "";
}
}
public virtual string Line2
{
get
{
	return "";
}
}
public virtual string Line3
{
get
{
	return "";
}
}
public virtual string Line4
{
get
{
	return "";
}
}
public virtual string Line5
{
get
{
	return "";
}
}
public virtual string Country
{
get
{
	return "";
}
}
public virtual string Postcode
{
get
{
	return "";
}
}

public unsafe void Initialise(/*native*/ CSubmissionContext* pContext)
{
	m_pContext = pContext;
	SubcontractorDataProviderImpl* pImpl = (SubcontractorDataProviderImpl*)NativeMethods.@new(20u);
	NativeMethods.GetSubcontractorRange(pContext, (uint*)((byte*)pImpl + 12), (uint*)((byte*)pImpl + 4));
	m_pImpl = pImpl;
	GC.KeepAlive(this);
}

public unsafe CISRequestActionType1 GetAction()
{
	// Reads the action directly from the context stored by Initialise, independent of the current
	// subcontractor.
	CISRequestActionType1 eAction = NativeMethods.GetCISAction(m_pContext);
	GC.KeepAlive(this);
	return eAction;
}

private unsafe void FreeImpl()
{
	SubcontractorDataProviderImpl* pImpl = m_pImpl;
	if(pImpl != null)
	{
		// The reference inside the block is destroyed before the 20-byte block itself is deleted.
		NativeMethods.DestroySubcontractorRef((NativeSubcontractorRef*)((byte*)pImpl + 16));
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
