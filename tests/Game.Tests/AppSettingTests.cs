/*
 * Parses an app config XML string and checks that ParseConfig fills the instance fields and also
 * sets the static PlatformConfig values, which are shared state that other tests can read.
 */
using Assets.Scripts.Game.Config.App;
using Assets.Scripts.Game.Config.Platform;
using Xunit;

namespace Game.Tests
{
    public class AppSettingTests
    {
        [Fact]
        public void ParseConfigSelectsThePlatformAndServicePath()
        {
            var setting = new AppSetting();
            // The text begins with a byte order mark, so this test passes only if ParseConfig
            // reads past it before the XML root.
            setting.ParseConfig("\uFEFF<App><AppVersion>1.2.0</AppVersion><ResVersion>1.2.1</ResVersion><BundleID>com.test</BundleID>" +
                "<GameName>g</GameName><Debug>false</Debug><Full>true</Full><ShowLog>true</ShowLog><Language>zh_CN</Language>" +
                "<ServicePath>Config/service.xml</ServicePath><Platform>dev</Platform></App>");
            Assert.Equal("1.2.0", setting.AppVersion);
            Assert.Equal("Config/service.xml", setting.ServicePath);
            // The SDK type and bundle id are static, so they keep whatever the last parse set.
            Assert.Equal(PlatformConfig.SDKs.dev, PlatformConfig.SdkType);
            Assert.Equal("com.test", PlatformConfig.BundleId);
            Assert.False(AppSetting.IsLoadExtendsPackage);
        }
    }
}
