namespace libIOTCAPIs
{
	/// <summary>
	/// Values are passed to native code as integers, so they must stay 0, 1 and 2.
	/// </summary>
	public enum IOTCSessionMode {

		IOTC_NON_SECURE_MODE = 0,
		IOTC_SECURE_MODE = 1,
		IOTC_ARBITRARY_MODE = 2
	}

} //End of namespace
