namespace Player
{
	public static partial class Scenes
	{
		/// <summary>The service test bench, a scene of its own that the start program opens after the boot scene's managers.</summary>
		public const string ServiceTest = "ServiceTest";

		static void BuildServiceTest()
		{
			Root("ServiceTestManager", typeof(ServiceTestManager));
		}
	}
}
