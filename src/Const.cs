namespace Utils
{
	/// <summary>
	/// Combat constants.
	/// </summary>
	public static class Const
	{
		public const float CRITICAL_MULTIPLE = 1.5f;
	}
}
