namespace WELTADOR.Taurus.DataProvider.Implementation
{
	/// <summary>
	/// Outcome of PerformIntegrityChecks; ComputeCRC compares it as an int.
	/// </summary>
	internal enum Priority
	{
		checksumsMatchNewShifted,
		checksumsMatch,
		checksumsDoNotMatch,
		errorOccurred
	}
}
