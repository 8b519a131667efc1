/*
 * For the event passed as "SelectedEvent", loads the sign-in groups using the current time as the
 * date argument. A tapped group opens its marshals, with the group object passed as "group" to
 * SigninGroupDetailPage.
 */
using Microsoft.AppCenter.Crashes;
using MvvmHelpers;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using RalraVia.Models;
using RalraVia.Services;
using System;
using System.Collections.Generic;

namespace RalraVia.ViewModels
{
    /// <summary>
    /// Today's sign-ins to the event, counted per group; a group opens its marshals.
    /// </summary>
    public class SignInDetailPageViewModel : ViewModelBase
    {
        private readonly IRestService _restService;
        private DelegateCommand<ClsSignInDetail> _groupTappedCommand;

        public ObservableRangeCollection<ClsSignInDetail> SignInList { get; } = new ObservableRangeCollection<ClsSignInDetail>();
        public DelegateCommand<ClsSignInDetail> GroupTappedCommand => _groupTappedCommand ?? (_groupTappedCommand = new DelegateCommand<ClsSignInDetail>(ExecuteGroupTapped));

        public SignInDetailPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IRestService restService) : base(navigationService, dialogService)
        {
            _restService = restService;
            Title = "Sign-in Groups";
        }

        private async void ExecuteGroupTapped(ClsSignInDetail group)
        {
            // SigninGroupDetailPageViewModel reads this same "group" key and shows the group's
            // MarshalsList, so the two keys must match.
            await NavigationService.NavigateAsync("SigninGroupDetailPage", new NavigationParameters { { "group", group } });
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                // Without a ClsEvents under "SelectedEvent", the method returns early and leaves
                // the list unchanged; the finally block still resets IsBusy.
                if (!(parameters["SelectedEvent"] is ClsEvents selectedEvent))
                    return;
                IsBusy = true;
                // DateTime.Now is passed, so the result depends on the phone's clock at the moment
                // of arrival.
                SignInList.ReplaceRange(await _restService.GetMarshalsSignInGroupsList(selectedEvent.Id, DateTime.Now));
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { nameof(SignInDetailPageViewModel), nameof(OnNavigatedTo) } });
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
