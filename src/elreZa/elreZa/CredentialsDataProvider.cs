/*
 * Exposes submission credentials from a native settings record, which Initialise references
 * through a 4-byte allocated block. Sender type and the agent flag are read from the settings. The
 * contact telephone and every agent address field are fixed empty strings, and AgentAddress
 * returns this object as its own address. FreeImpl releases the block on Dispose or finalization.
 */
using System;
using System.Runtime.InteropServices;

public class CredentialsDataProvider : ISubmissionCredentialsDataProvider1, ISubmissionCredentialsDataProvider2, ISubmissionCredentialsDataProvider3, IOutgoingFormDataProvider, IAddress1, IDisposable
{
private unsafe CredentialsDataProviderImpl* m_pImpl;

~CredentialsDataProvider()
{
	Dispose(false);
}

private unsafe void FreeImpl()
{
	CredentialsDataProviderImpl* pImpl = m_pImpl;
	if(pImpl != null)
	{
		NativeMethods.DestroySettingsRecord((NativeRecord*)pImpl);
		NativeMethods.delete(pImpl, 4u);
	}
	// Nulling the pointer makes a repeated Dispose free nothing.
	m_pImpl = null;
	GC.KeepAlive(this);
}

public virtual string ContactTelephone
{
get
{
	return "";
}
}
public virtual IAddress1 AgentAddress
{
get
{
	return this;
}
}
public virtual unsafe bool IsAgentSubmission
{
get
{
	// Settings are checked for presence before the flag is read, and only a flag of exactly 1
	// counts as an agent submission.
	if(NativeMethods.HasSettings((NativeRecord*)m_pImpl) && NativeMethods.GetAgentSubmissionFlag(NativeMethods.GetSettings((NativeRecord*)m_pImpl)) == 1)
	{
		GC.KeepAlive(this);
		return true;
	}
	GC.KeepAlive(this);
	return false;
}
}
public virtual unsafe SubmissionSenderType1 SenderType
{
get
{
	// Codes 1 to 7 map to the listed sender types; any other code, including 0, yields Company.
	switch(NativeMethods.GetSenderType(NativeMethods.GetSettings((NativeRecord*)m_pImpl)))
	{
	case 1:
		return SubmissionSenderType1.Individual;
	case 2:
		return SubmissionSenderType1.Agent;
	case 3:
		return SubmissionSenderType1.Bureau;
	case 4:
		return SubmissionSenderType1.Partnership;
	case 5:
		return SubmissionSenderType1.Government;
	case 6:
		return SubmissionSenderType1.Other;
	case 7:
		return SubmissionSenderType1.Trust;
	default:
		return SubmissionSenderType1.Company;
	}
}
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
	// Initialise must run before any settings-based property is read, since each of them
	// dereferences m_pImpl.
	CredentialsDataProviderImpl* pImpl = (CredentialsDataProviderImpl*)NativeMethods.@new(4u);
	NativeMethods.GetSettingsRef(pContext, (NativeRecord*)pImpl);
	m_pImpl = pImpl;
	GC.KeepAlive(this);
}

protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
{
	FreeImpl();
}

public void Dispose()
{
	Dispose(true);
	GC.SuppressFinalize(this);
}
}
