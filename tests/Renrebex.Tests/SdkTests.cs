/*
 * The SDK's rules: the plugins picked for each platform, the Android calls reaching the device,
 * the store callbacks read from JSON, the rewarded-video close string and the unpaid purchase.
 */
using System;
using Renrebex.Sdk;
using SplashScreen = Renrebex.Util.SplashScreen;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Renrebex.Tests
{
    public class SdkTests
    {
        private const string RemoveAdsProductId = IAP.IAPManager.RemoveAdsProductId;

        private static NativeInterface CreateOn(RuntimePlatform platform, out AndroidDevice.Device device)
        {
            EngineHost.Reset();
            EngineHost.Platform = platform;
            device = platform == RuntimePlatform.Android ? AndroidDevice.Device.Install() : null;
            return NativeInterface.Create();
        }

        [Theory]
        [InlineData(RuntimePlatform.Android, typeof(AndroidApplicationPlugin), typeof(AndroidStorePlugin), typeof(AndroidVideoPlugin), typeof(AndroidNewsPlugin), typeof(AndroidBannerPlugin))]
        [InlineData(RuntimePlatform.WindowsEditor, typeof(EditorApplicationPlugin), typeof(EditorStorePlugin), typeof(EditorVideoPlugin), typeof(EditorNewsPlugin), typeof(EditorBannerPlugin))]
        public void PluginsArePickedByPlatform(RuntimePlatform platform, Type application, Type store, Type video, Type news, Type banner)
        {
            AndroidDevice.Device device;
            NativeInterface nativeInterface = CreateOn(platform, out device);

            Assert.IsType(application, nativeInterface.Application);
            Assert.IsType(store, nativeInterface.Store);
            Assert.IsType(video, nativeInterface.Video);
            Assert.IsType(news, nativeInterface.News);
            Assert.IsType(banner, nativeInterface.Banner);
            Assert.Same(nativeInterface.gameObject, GameObject.Find("NativeInterface"));

            // On Android the calls reach the activity; in the editor they stay on this side.
            nativeInterface.Banner.Show();
            SplashScreen.SetProgress(40);
            SplashScreen.Hide();
            if (device != null) {
                Assert.True(device.BannerVisible);
                Assert.Equal(40, device.SplashProgress);
                Assert.True(device.SplashHidden);
            }
        }

        [Fact]
        public void StoreCallbacksAreReadFromJson()
        {
            AndroidDevice.Device device;
            NativeInterface nativeInterface = CreateOn(RuntimePlatform.Android, out device);
            VesselPurchaseList ready = null;
            VesselPurchase succeeded = null;
            nativeInterface.Store.PurchasesReady += list => ready = list;
            nativeInterface.Store.HandleSuccessfulPurchase += purchase => succeeded = purchase;

            EngineHost.RunFrame();
            Assert.Equal(RemoveAdsProductId, ready.purchases[0].purchaseId);
            Assert.Equal("$1.99", ready.purchases[0].localisedPrice);

            GameObject.Find("NativeInterface").SendMessage("_HandleSuccessfulPurchase",
                "{\"purchaseId\":\"coins\",\"localisedPrice\":\"$0.99\",\"items\":[{\"name\":\"coins\",\"amount\":500}]}");
            Assert.Equal("coins", succeeded.purchaseId);
            Assert.Equal(500, succeeded.items[0].amount);
        }

        [Fact]
        public void PurchaseIsAnsweredUnpaid()
        {
            AndroidDevice.Device device;
            NativeInterface nativeInterface = CreateOn(RuntimePlatform.Android, out device);
            VesselPurchase failed = null;
            VesselPurchase succeeded = null;
            nativeInterface.Store.HandleFailedPurchase += purchase => failed = purchase;
            nativeInterface.Store.HandleSuccessfulPurchase += purchase => succeeded = purchase;

            Assert.False(nativeInterface.Store.UserIsPayingUser());
            nativeInterface.Store.PerformBuy(RemoveAdsProductId);
            EngineHost.RunFrame();

            Assert.Equal(RemoveAdsProductId, failed.purchaseId);
            Assert.Null(succeeded);
        }

        [Theory]
        [InlineData("HEART:true", true)]
        [InlineData("MOVE:false", false)]
        public void RewardedVideoCloseStringGivesTheReward(string closeMessage, bool expectedReward)
        {
            AndroidDevice.Device device;
            NativeInterface nativeInterface = CreateOn(RuntimePlatform.Android, out device);
            bool? reward = null;
            nativeInterface.Video.OnRewardedVideoClosed += shouldGiveReward => reward = shouldGiveReward;

            GameObject.Find("NativeInterface").SendMessage("_OnRewardedVideoClosed", closeMessage);

            Assert.Equal(expectedReward, reward);
        }
    }
}
