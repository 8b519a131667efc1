/*
 * Shows the rounds of the event category passed in the "category" navigation parameter and uses
 * the category's title as the page title.
 */
using Prism.Navigation;
using Prism.Services;
using RalraVia.Models;
using System.Collections.Generic;

namespace RalraVia.ViewModels
{
    /// <summary>
    /// The rounds of one event category.
    /// </summary>
    public class RoundsCalendarPageViewModel : ViewModelBase
    {
        private List<ClsEvents> _events;

        public List<ClsEvents> Events { get => _events; set => SetProperty(ref _events, value); }

        public RoundsCalendarPageViewModel(INavigationService navigationService, IPageDialogService dialogService) : base(navigationService, dialogService)
        {
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // A missing or wrong-typed parameter leaves both Title and Events null instead of
            // throwing.
            var category = parameters["category"] as ClsEventCategory;
            Title = category?.EventTitle;
            Events = category?.RoundsList;
        }
    }
}
