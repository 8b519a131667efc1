/*
 * Lists the marshals of the sign-in group that SignInDetailPageViewModel passes as "group", with
 * the group name as the page title.
 */
using Prism.Navigation;
using Prism.Services;
using RalraVia.Models;
using System.Collections.Generic;

namespace RalraVia.ViewModels
{
    /// <summary>
    /// The marshals of one group signed in to the event.
    /// </summary>
    public class SigninGroupDetailPageViewModel : ViewModelBase
    {
        private List<MarshalsList> _signInList;

        public List<MarshalsList> SignInList { get => _signInList; set => SetProperty(ref _signInList, value); }

        public SigninGroupDetailPageViewModel(INavigationService navigationService, IPageDialogService dialogService) : base(navigationService, dialogService)
        {
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // If the parameter is absent or not a ClsSignInDetail, both Title and SignInList
            // become null.
            var group = parameters["group"] as ClsSignInDetail;
            Title = group?.GroupName;
            SignInList = group?.MarshalsList;
        }
    }
}
