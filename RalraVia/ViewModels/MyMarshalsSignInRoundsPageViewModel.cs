using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using RalraVia.Models;
using System.Collections.Generic;

namespace RalraVia.ViewModels
{
    /// <summary>
    /// The rounds of one category with how many of the senior's marshals signed in; a round opens its list.
    /// </summary>
    public class MyMarshalsSignInRoundsPageViewModel : ViewModelBase
    {
        private List<ClsMyMarshalsSignInHistory.Round> _history;
        private DelegateCommand<ClsMyMarshalsSignInHistory.Round> _roundTappedCommand;

        public List<ClsMyMarshalsSignInHistory.Round> History { get => _history; set => SetProperty(ref _history, value); }
        public DelegateCommand<ClsMyMarshalsSignInHistory.Round> RoundTappedCommand => _roundTappedCommand ?? (_roundTappedCommand = new DelegateCommand<ClsMyMarshalsSignInHistory.Round>(ExecuteRoundTapped));

        public MyMarshalsSignInRoundsPageViewModel(INavigationService navigationService, IPageDialogService dialogService) : base(navigationService, dialogService)
        {
        }

        private async void ExecuteRoundTapped(ClsMyMarshalsSignInHistory.Round round)
        {
            await NavigationService.NavigateAsync("MyMarshalsSignInDetailsPage", new NavigationParameters { { "round", round } });
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Coming back from a round brings no category; the rounds shown stay.
            if (!(parameters["category"] is ClsMyMarshalsSignInHistory category))
                return;
            Title = category.EventTitle;
            History = category.Rounds;
        }
    }
}
