/*
 * Holds the single shared game position (inning, score difference, outs, runners, era) and
 * recomputes win and run odds whenever any part of it changes. Two nested view models own the
 * inning selection and the base runners. Their change events bubble up here, raise the matching
 * outer property and call UpdateResult, which queries BaseballData and stores WinResult and then
 * InningsResult. The page view models reach this state only through Instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;

using BaseballStats.Maui.Models;

using Microsoft.Maui.Controls;

namespace BaseballStats.Maui.ViewModels
{
    public class BaseballViewModel : BaseViewModel
    {
        /// <summary>
        /// Tracks the selected half-inning in a grid of visitor and home cells for innings 1 to 10;
        /// each cell binds to a bool property named by its side and number.
        /// </summary>
        public class BaseballInningGridViewModel : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Starts as a default Inning that is not set through SelectInning, so no change event
            /// is raised for the initial value.
            /// </summary>
            private Inning _selectedInning = new Inning();

            public BaseballInningGridViewModel()
            {
            }
            public Inning SelectedInning
            {
                get
                {
                    return _selectedInning;
                }
            }
            /// <summary>
            /// Each flag is recomputed on read by comparing a fresh Inning with the selection, so
            /// bindings re-read them only when SelectInning raises their names.
            /// </summary>
            public bool V1 => new Inning(1, false).Equals(_selectedInning);
            public bool H1 => new Inning(1, true).Equals(_selectedInning);
            public bool V2 => new Inning(2, false).Equals(_selectedInning);
            public bool H2 => new Inning(2, true).Equals(_selectedInning);
            public bool V3 => new Inning(3, false).Equals(_selectedInning);
            public bool H3 => new Inning(3, true).Equals(_selectedInning);
            public bool V4 => new Inning(4, false).Equals(_selectedInning);
            public bool H4 => new Inning(4, true).Equals(_selectedInning);
            public bool V5 => new Inning(5, false).Equals(_selectedInning);
            public bool H5 => new Inning(5, true).Equals(_selectedInning);
            public bool V6 => new Inning(6, false).Equals(_selectedInning);
            public bool H6 => new Inning(6, true).Equals(_selectedInning);
            public bool V7 => new Inning(7, false).Equals(_selectedInning);
            public bool H7 => new Inning(7, true).Equals(_selectedInning);
            public bool V8 => new Inning(8, false).Equals(_selectedInning);
            public bool H8 => new Inning(8, true).Equals(_selectedInning);
            public bool V9 => new Inning(9, false).Equals(_selectedInning);
            public bool H9 => new Inning(9, true).Equals(_selectedInning);
            public bool V10 => new Inning(10, false).Equals(_selectedInning);
            public bool H10 => new Inning(10, true).Equals(_selectedInning);
            private void Notify(string propertyName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            /// <summary>
            /// Expects a side letter and a number, such as "H7": "H" means home and any other first
            /// letter means visitor; Substring throws on an empty name, and byte.Parse throws if
            /// the rest is not a byte.
            /// </summary>
            public void SelectInning(string inningName)
            {
                var isHome = inningName.Substring(0, 1) == "H";
                var number = byte.Parse(inningName.Substring(1));
                var newInning = new Inning(number, isHome);
                var oldInning = _selectedInning;
                // Reselecting the current half does nothing. Otherwise only the old and new cell
                // names are raised, so moving from "V3" to "H3" raises V3 and then H3; a name such
                // as "V11" has no property but is still raised.
                if (!Object.Equals(newInning, oldInning))
                {
                    _selectedInning = new Inning(number, isHome);
                    Notify(InningToString(oldInning));
                    Notify(InningToString(newInning));
                }
            }

            public static string InningToString(Inning inning)
            {
                return (inning.IsHome ? "H" : "V") + inning.Number.ToString();
            }
        }

        /// <summary>
        /// Holds which bases are occupied; each setter raises its own name only on a real change,
        /// which the outer view model turns into a Baserunners update and a recompute.
        /// </summary>
        public class BaseballRunnersViewModel : INotifyPropertyChanged
        {
            private bool _first;
            private bool _second;
            private bool _third;

            public event PropertyChangedEventHandler PropertyChanged;
            public BaseballRunnersViewModel()
            {
            }

            public bool First
            {
                get
                {
                    return _first;
                }
                set
                {
                    if (_first != value)
                    {
                        _first = value;
                        Notify("First");
                    }
                }
            }
            public bool Second
            {
                get
                {
                    return _second;
                }
                set
                {
                    if (_second != value)
                    {
                        _second = value;
                        Notify("Second");
                    }
                }
            }
            public bool Third
            {
                get
                {
                    return _third;
                }
                set
                {
                    if (_third != value)
                    {
                        _third = value;
                        Notify("Third");
                    }
                }
            }
            private void Notify([CallerMemberName] string propertyName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            /// <summary>
            /// Encodes occupancy as 1 plus a bit mask (first 1, second 2, third 4), ranging from 1
            /// with the bases empty to 8 with them loaded; runners on first and third give 1 + 1 +
            /// 4 = 6.
            /// </summary>
            public byte Baserunners
            {
                get
                {
                    return (byte)(1 + (_first ? 1 : 0) + (_second ? 2 : 0) + (_third ? 4 : 0));
                }
            }
        }

        public static readonly string AdChangedPropertyName = "AdChanged";
        /// <summary>
        /// Lazy defaults to thread-safe creation, so the private constructor runs only once,
        /// however many callers reach Instance at the same moment.
        /// </summary>
        private static Lazy<BaseballViewModel> _instance = new Lazy<BaseballViewModel>(() => new BaseballViewModel());
        public static BaseballViewModel Instance
        {
            get
            {
                return _instance.Value;
            }
        }
        /// <summary>
        /// False until the constructor has wired up both nested view models; until then
        /// UpdateResult returns immediately.
        /// </summary>
        private bool _isInitialized = false;
        private ICommand _changeScoreCommand;

        private BaseballViewModel() : base()
        {
            // The argument is a number string: "0" resets the difference, "1" means the home team
            // and any other value means the visitor.
            _changeScoreCommand = new Command((arg) =>
            {
                var score = int.Parse((string)arg);
                if (score == 0)
                {
                    ScoreDiff = ScoreDiff.Reset();
                }
                else
                {
                    var isHomeTeamUp = (score == 1);
                    // Increments when the chosen side matches Inning.IsHome, so "1" in a home half
                    // or any other value in a visitor half; for example, "2" with IsHome false
                    // gives false XOR true = true and increments. Every other case decrements.
                    if (isHomeTeamUp ^ !Inning.IsHome)
                    {
                        ScoreDiff = ScoreDiff.Increment();
                    }
                    else
                    {
                        ScoreDiff = ScoreDiff.Decrement();
                    }
                }
            });

            // Cycles through 0, 1, 2 and back to 0 on each tap, going through Outs so the derived
            // flags and the recompute fire.
            _outsAdvanceCommand = new Command(() =>
            {
                if (_outs == 2)
                {
                    Outs = 0;
                }
                else
                {
                    Outs = (byte)(_outs + 1);
                }
            });

            Title = "Baseball Odds";
            ScoreDiff = new ScoreDiff();
            InningGridViewModel = new BaseballInningGridViewModel();
            InningGridViewModel.PropertyChanged += InningGridViewModel_PropertyChanged;
            RunnersViewModel = new BaseballRunnersViewModel();
            RunnersViewModel.PropertyChanged += RunnersViewModel_PropertyChanged;
            // Set only now because the earlier ScoreDiff assignment already called UpdateResult,
            // which would have read Inning from a grid that did not yet exist; the explicit call
            // below computes the first result.
            _isInitialized = true;
            UpdateResult();
        }

        /// <summary>
        /// Raises AdChangedPropertyName, which the page view models watch to refresh their
        /// ad-dependent properties.
        /// </summary>
        public void NotifyAdChanged()
        {
            OnPropertyChanged(AdChangedPropertyName);
        }

        public ICommand ChangeScoreCommand
        {
            get
            {
                return _changeScoreCommand;
            }
        }

        /// <summary>
        /// Any runner change refreshes Baserunners and recomputes, whatever property name was
        /// raised.
        /// </summary>
        private void RunnersViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(Baserunners));
            UpdateResult();
        }

        /// <summary>
        /// Runs once per notification, so a single SelectInning that changes the selection raises
        /// Inning twice and recomputes twice.
        /// </summary>
        private void InningGridViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(Inning));
            UpdateResult();
        }

        private ResultProb _winResult;
        public ResultProb WinResult
        {
            get
            {
                return _winResult;
            }
            set
            {
                SetProperty(ref _winResult, value);
            }
        }

        private RunsResult _inningsResult;
        public RunsResult InningsResult
        {
            get
            {
                return _inningsResult;
            }
            set
            {
                SetProperty(ref _inningsResult, value);
            }
        }

        /// <summary>
        /// The selection lives in the grid view model; the setter goes through SelectInning by way
        /// of the inning's string name, so it behaves exactly like a tapped cell.
        /// </summary>
        public Inning Inning
        {
            get
            {
                return InningGridViewModel.SelectedInning;
            }
            set
            {
                InningGridViewModel.SelectInning(BaseballInningGridViewModel.InningToString(value));
            }
        }

        private ScoreDiff _scoreDiff;
        public ScoreDiff ScoreDiff
        {
            get
            {
                return _scoreDiff;
            }
            set
            {
                if (SetProperty(ref _scoreDiff, value))
                {
                    UpdateResult();
                }
            }
        }

        private byte _outs;
        public byte Outs
        {
            get
            {
                return _outs;
            }
            set
            {
                // Also raises the two derived out flags, because they read _outs and have no
                // setters of their own.
                if (SetProperty(ref _outs, value))
                {
                    OnPropertyChanged(nameof(OutsGreaterThan0));
                    OnPropertyChanged(nameof(OutsGreaterThan1));
                    UpdateResult();
                }
            }
        }

        public bool OutsGreaterThan0
        {
            get
            {
                return _outs > 0;
            }
        }

        public bool OutsGreaterThan1
        {
            get
            {
                return _outs > 1;
            }
        }

        private ICommand _outsAdvanceCommand;
        public ICommand OutsAdvanceCommand
        {
            get
            {
                return _outsAdvanceCommand;
            }
        }
        public byte Baserunners
        {
            get
            {
                return RunnersViewModel.Baserunners;
            }
        }

        public BaseballInningGridViewModel InningGridViewModel { get; }

        /// <summary>
        /// Each read builds a new Lazy and command. The command takes the tapped BoxView and uses
        /// its StyleId, such as "V5", as the inning name, so every cell's StyleId must follow the
        /// format SelectInning parses.
        /// </summary>
        public Lazy<ICommand> InningClickedCommand
        {
            get
            {
                return new Lazy<ICommand>(
                    () => new Command((v) =>
                        {
                            InningGridViewModel.SelectInning(((BoxView)v).StyleId);
                        }
                    )
                );
            }
        }
        public BaseballRunnersViewModel RunnersViewModel { get; }
        public List<Era> EraChoices
        {
            get
            {
                return BSSettings.Eras;
            }
        }
        private int _eraIndex;
        public int EraIndex
        {
            get
            {
                return _eraIndex;
            }
            set
            {
                if (SetProperty(ref _eraIndex, value))
                {
                    UpdateResult();
                }
            }
        }

        public bool ShowingUpgrade { get; set; }

        /// <summary>
        /// While ads are shown the first era is used no matter what EraIndex holds; once ads are
        /// off the chosen index applies, which is why the page view models recompute after an
        /// upgrade.
        /// </summary>
        private Era GetEra()
        {
            return EraChoices[Util.ShowAds ? 0 : EraIndex];
        }
        /// <summary>
        /// Results reach the UI through the WinResult and InningsResult setters and their change
        /// events, not through the returned Task.
        /// </summary>
        public async Task UpdateResult()
        {
            if (!_isInitialized)
            {
                return;
            }
            // The stored difference is negated in a visitor half before the lookup, so a stored 2
            // is looked up as 2 in a home half and as -2 in a visitor half.
            var homeScoreDiff = ScoreDiff.HomeScoreDiff;
            if (!Inning.IsHome)
            {
                homeScoreDiff *= -1;
            }
            var result =
                await BaseballData.GetDataFromPosition(Inning.IsHome, Inning.Number, Outs, Baserunners, homeScoreDiff, GetEra());
            // A null result means no data for this position and leaves a default ResultProb;
            // otherwise the tuple gives the total, the home-win count and a third value passed
            // straight into ResultProb.
            if (result == null)
            {
                WinResult = new ResultProb();
            }
            else
            {
                var homeTotal = result.Item1;
                var homeWinning = result.Item2;
                // If the home team is batting, we're done!
                if (!Inning.IsHome)
                {
                    // Otherwise the home victories number is actually the visitor victories number
                    // one note is that we subtract from the *number* of home victories
                    homeWinning = homeTotal - homeWinning;
                }
                // For example, a total of 200 with 150 in a visitor half is stored as 200 - 150 =
                // 50 home wins.
                WinResult = new ResultProb(homeTotal, homeWinning, result.Item3);
            }
            // Runs even when no win data was found, so the run result always tracks the current
            // outs, runners and era.
            UpdateInningResult();
        }

        /// <summary>
        /// Depends only on outs, runners and era, not on inning or score; the tuple's two values
        /// become a RunsResult.
        /// </summary>
        private void UpdateInningResult()
        {
            var result = BaseballData.GetInningDataFromPosition(Outs, Baserunners, GetEra());
            InningsResult = new RunsResult(result.Item1, result.Item2);
        }
    }
}
