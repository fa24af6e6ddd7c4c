namespace Planet.Service.LicenseVerification
{
	/// <summary>
	/// Accepts every install: Verify raises a true result synchronously.
	/// </summary>
	internal class DummyLicenseVerification : ILicenseVerification
	{
		public event System.Action<bool> Result;

		public void Verify()
		{
			// Raised during the call, so subscribers must be attached before Verify runs.
			OnResult(true);
		}

		protected virtual void OnResult(bool result)
		{
			if (Result != null)
			{
				Result(result);
			}
		}
	}
}
