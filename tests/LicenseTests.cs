/*
 * Checks the unlicensed state: with no key file, GetKey gives an empty string. A wrong key is
 * refused without writing licensekey, and MethodWrapper.Execute throws NoLicenseException instead
 * of invoking its delegate.
 */
using DorteNor.Mirror.License;
using Xunit;

namespace DorteNor.Mirror.Tests
{
	public class LicenseTests
	{
		/// <summary>
		/// 違うキーは拒否され、キーファイルは書かれず、保護された処理は実行されない。
		/// </summary>
		[Fact]
		public void WrongKeyIsRefusedAndGuardedMethodStaysLocked()
		{
			TestFolder folder = new TestFolder();
			Assert.Equal("", KeyManager.GetKey(folder.Root));

			Assert.False(KeyManager.SetKey("wrong-key", folder.Root));
			Assert.False(folder.Exists("licensekey"));

			bool called = false;
			NoLicenseException exception = Assert.Throws<NoLicenseException>(
				() => MethodWrapper.Execute(delegate { called = true; }));
			Assert.Equal("ライセンスが登録されていません。", exception.Message);
			Assert.False(called);
		}
	}
}
