/*
 * Builds the online-help menu from a table that maps each help type to a URL, and handles its
 * button clicks. The constructor fills the table by build type and tells the view which buttons to
 * show and how many. Entries with an empty URL are kept in the table but left out of what the view
 * shows. A click is logged to analytics. It then either opens the report-problem window or opens
 * the type's URL.
 */
namespace Planet.Controller.OnlineHelp
{
    using System.Collections.Generic;
    using System.Linq;
    using Enums;
    using Enums.View;
    using Planet.Controller.Shared.AdsTools;
    using Planet.View;
    using Planet.View.MainMenu.OnlineHelpView;
    using UnityEngine;

    public class OnlineHelpController : OffsettableViewController, IOnlineHelpController
    {
        /// <summary>
        /// Help type to URL; an empty string marks a type that is listed but not offered as a
        /// button.
        /// </summary>
        private readonly Dictionary<HelpType, string> _buttonsActions;
        private readonly IViewControllerFactory _viewControllerFactory;

        public OnlineHelpController(IViewStack viewStack, IOnlineHelpView view, IViewControllerFactory viewControllerFactory, IAdsToolsController adsToolsController)
            : base(viewStack, adsToolsController, view)
        {
            _buttonsActions = new Dictionary<HelpType, string>
            {
                { HelpType.Wiki, "http://wiki.example/wiki/Example_Game_Wiki" },
                { HelpType.Videos, "https://videos.example/channel/EXAMPLE_CHANNEL_ID" },
                { HelpType.Support, string.Empty },
                { HelpType.RateUs, "market://details?id=com.example.game&reviewId=0" },
                { HelpType.More, "market://search?q=pub:ExampleStudio" }
            };

            _viewControllerFactory = viewControllerFactory;

            view.ButtonClicked += ViewOnButtonClicked;

            // Survival-only and creative-only builds add just the Updates entry. Other builds also
            // add the remaining entries, two of them with empty URLs.
            if (Constants.IsSurvivalOnlyBuild || Constants.IsCreativeOnlyBuild)
            {
                _buttonsActions.Add(HelpType.Updates, "http://studio.example/privacy_policy.html");
            }
            else
            {
                _buttonsActions.Add(HelpType.Forum, string.Empty);
                _buttonsActions.Add(HelpType.WebSite, string.Empty);
                _buttonsActions.Add(HelpType.Updates, "http://studio.example/privacy_policy.html");
                _buttonsActions.Add(HelpType.Facebook, "https://social.example/examplegame");
                _buttonsActions.Add(HelpType.Twitter, "https://microblog.example/ExampleGame");
                _buttonsActions.Add(HelpType.Everyplay, "https://replays.example/example-game/home");
            }

            var viewTypes = HelpType.None;

            // Combines, with bitwise OR, the flags of all types whose URL is not empty into one
            // value for the view.
            foreach (KeyValuePair<HelpType, string> buttonsAction in _buttonsActions)
            {
                if (!string.IsNullOrEmpty(buttonsAction.Value))
                {
                    viewTypes |= buttonsAction.Key;
                }
            }

            // The count uses the same non-empty test as the flags. Example: a survival-only build
            // has 6 entries, 5 of them non-empty, so the count is 5. Other builds have 11 entries,
            // 8 of them non-empty.
            view.Initialize(viewTypes, _buttonsActions.Values.Count(b => !string.IsNullOrEmpty(b)));
        }

        private void ViewOnButtonClicked(HelpType type)
        {
            const string EventRequestedByUser = "OnlineHelpView";
            var parameters = new Dictionary<string, string>
            {
                { "button", type.ToString() }
            };

            AnalyticsWrapper.LogEventWithParameters(EventRequestedByUser, parameters);

            // Report problem has no table entry and opens an in-app window; every other type is
            // looked up in the table.
            if (type == HelpType.ReportProblem)
            {
                _viewControllerFactory.CreateReportProblemWindowController().ShowProblemReport(null);
            }
            else
            {
                Application.OpenURL(_buttonsActions[type]);
            }
        }
    }
}
