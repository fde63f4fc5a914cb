// The providers' native parts, laid out with 4-byte fields at the offsets that the providers read.
public struct SubcontractorDataProviderImpl
{
	/// <summary>
	/// The order of these four 4-byte fields fixes their offsets, so reordering them would shift
	/// every field read after them.
	/// </summary>
	public uint m_uFirst, m_uLast, m_uEnd, m_uNext;
	public NativeSubcontractorRef m_Current;
}

public struct ECSaleDataProviderImpl
{
	public uint m_uFirst, m_uLast, m_uEnd, m_uNext;
	public NativeECSaleRef m_Current;
}

public struct ECSalesListResponseActionImpl
{
	public uint m_uFirst, m_uLast, m_uEnd, m_uCurrent;
}

public struct CISReturnDataProviderImpl
{
	public NativeCISReturnRef m_CISReturn;
	public uint m_uLast, m_uNext;
	public NativeSubcontractorReturnRef m_Current;
}

public struct ContractorDataProvider2Impl
{
	public NativeRecord m_Settings;
}

public struct CredentialsDataProviderImpl
{
	public NativeRecord m_Settings;
}

public struct PartnershipDataProviderImpl
{
	public NativeSubcontractorRef m_Subcontractor;
}

public struct SubcontractorReturnDataProviderImpl
{
	public NativeSubcontractorReturnRef m_Return;
}

public static unsafe partial class NativeMethods
{
	/// <summary>
	/// The current subcontractor return reference is released first and the CIS return reference
	/// after it. The struct's own memory is not freed here.
	/// </summary>
	public static void DestroyCISReturnImpl(CISReturnDataProviderImpl* pImpl)
	{
		DestroySubcontractorReturnRef(&pImpl->m_Current);
		DestroyCISReturnRef(&pImpl->m_CISReturn);
	}

	/// <summary>
	/// Only bit 0 of flags decides whether the struct itself is freed after its settings record is
	/// destroyed. Flags 3 frees it and flags 2 does not.
	/// </summary>
	public static void DeleteContractorImpl(ContractorDataProvider2Impl* pImpl, uint flags)
	{
		DestroySettingsRecord(&pImpl->m_Settings);
		if((flags & 1) != 0)
		{
			delete(pImpl, 4u);
		}
	}
}
