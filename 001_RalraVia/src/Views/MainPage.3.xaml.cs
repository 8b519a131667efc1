using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Net.Mobile.Forms;

namespace RalraVia.Views
{
	public partial class MainPage : ContentPage
	{
		public MainPage()
		{
			InitializeComponent();
		}

		private async void BtnClicked()
		{
		  await  Navigation.PushModalAsync(scan);
		}

		private   void Scan_OnScanResult(Result result)
		{
			  // ZXing raises scan results off the UI thread; navigation and control updates must
			  // be marshalled to the main thread.
			  Device.BeginInvokeOnMainThread(async () =>
			{
				// The scanner page closes before the entry field is filled.
				await Navigation.PopModalAsync();
					txtCPR.Text = result.Text;
			});
		}
	}
}
