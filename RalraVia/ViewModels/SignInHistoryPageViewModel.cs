/*
 * Shows the sign-in history of the category passed in the "category" navigation parameter, and
 * exposes that category's History list as a separate bindable property.
 */
using Prism.Navigation;
using Prism.Services;
using RalraVia.Models;
using System.Collections.Generic;

namespace RalraVia.ViewModels
{
    /// <summary>
    /// The marshal's sign-ins to the rounds of one event category.
    /// </summary>
    public class SignInHistoryPageViewModel : ViewModelBase
    {
        private ClsSignInHistory _category;
        private List<ClsSignIn> _history;

        public ClsSignInHistory Category { get => _category; set => SetProperty(ref _category, value); }
        public List<ClsSignIn> History { get => _history; set => SetProperty(ref _history, value); }

        public SignInHistoryPageViewModel(INavigationService navigationService, IPageDialogService dialogService) : base(navigationService, dialogService)
        {
            Title = "Sign-In History";
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // A missing or wrong-typed parameter sets both Category and History to null.
            Category = parameters["category"] as ClsSignInHistory;
            History = Category?.History;
        }
    }
}
