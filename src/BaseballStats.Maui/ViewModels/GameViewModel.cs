/*
 * Exposes the shared BaseballViewModel state to the game page: each property reads or writes
 * BaseballViewModel.Instance, and every change event from the singleton is raised again here under
 * the same name, so bindings to these pass-through properties refresh. Ad visibility comes from
 * MauiUtils and refreshes on the ad-changed event or an all-properties event.
 */
using BaseballStats.Maui.Models;
using BaseballStats.Maui.Utilities;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;

using Microsoft.Maui.Controls;

namespace BaseballStats.Maui.ViewModels
{
    public class GameViewModel : BaseViewModel
    {
        public GameViewModel()
        {
            // Without this subscription the pass-through properties would never raise change
            // events, since setting them only changes the singleton.
            BaseballViewModel.Instance.PropertyChanged += BaseballViewModel_PropertyChanged;

        }

        /// <summary>
        /// Forwarding works because these properties share names with the singleton's; a name with
        /// no counterpart here, such as the ad-changed name, is raised anyway and matches no
        /// property.
        /// </summary>
        private void BaseballViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Pretty much everything forwards right up
            OnPropertyChanged(e.PropertyName);
            // If ad status changes, forward it
            if (String.IsNullOrEmpty(e.PropertyName) ||
                e.PropertyName == BaseballViewModel.AdChangedPropertyName)
            {
                OnPropertyChanged(nameof(AdIsVisible));
            }
        }

        /// <summary>
        /// Shares the singleton's command object, so scoring from any page changes the one shared
        /// ScoreDiff.
        /// </summary>
        public ICommand ChangeScoreCommand
        {
            get
            {
                return BaseballViewModel.Instance.ChangeScoreCommand;
            }
        }
        public ResultProb WinResult
        {
            get
            {
                return BaseballViewModel.Instance.WinResult;
            }
            set
            {
                // The write goes to the singleton, and its change event comes back through the
                // handler above.
                BaseballViewModel.Instance.WinResult = value;
            }
        }
        public Inning Inning
        {
            get
            {
                return BaseballViewModel.Instance.Inning;
            }
            set
            {
                BaseballViewModel.Instance.Inning = value;
            }
        }
        public ScoreDiff ScoreDiff
        {
            get
            {
                return BaseballViewModel.Instance.ScoreDiff;
            }
            set
            {
                BaseballViewModel.Instance.ScoreDiff = value;
            }
        }
        public byte Outs
        {
            get
            {
                return BaseballViewModel.Instance.Outs;
            }
            set
            {
                BaseballViewModel.Instance.Outs = value;
            }
        }
        public bool OutsGreaterThan0 => BaseballViewModel.Instance.OutsGreaterThan0;
        public bool OutsGreaterThan1 => BaseballViewModel.Instance.OutsGreaterThan1;

        public ICommand OutsAdvanceCommand => BaseballViewModel.Instance.OutsAdvanceCommand;
        public BaseballViewModel.BaseballRunnersViewModel RunnersViewModel => BaseballViewModel.Instance.RunnersViewModel;
        /// <summary>
        /// Refreshes because the singleton raises Baserunners on every runner change.
        /// </summary>
        public byte Baserunners => BaseballViewModel.Instance.Baserunners;
        public BaseballViewModel.BaseballInningGridViewModel InningGridViewModel => BaseballViewModel.Instance.InningGridViewModel;
        public Lazy<ICommand> InningClickedCommand => BaseballViewModel.Instance.InningClickedCommand;
        public List<Era> EraChoices => BaseballViewModel.Instance.EraChoices;
        public int EraIndex
        {
            get
            {
                return BaseballViewModel.Instance.EraIndex;
            }
            set
            {
                BaseballViewModel.Instance.EraIndex = value;
            }
        }

        /// <summary>
        /// Recomputes so the era choice takes effect, since GetEra falls back to the first era
        /// while ads are shown.
        /// </summary>
        internal void ReevaluateAfterUpgrade()
        {
            BaseballViewModel.Instance.UpdateResult();
        }

        public bool AdIsVisible => MauiUtils.AdShouldBeVisible();
    }
}
