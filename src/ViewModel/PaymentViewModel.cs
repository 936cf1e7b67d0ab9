/*
 * Backs the payment page: the view binds Period, Pay and BuyName and reads the computed Price,
 * Date and bank fields, while commands switch payment method, recompute price and expiry after a
 * period change, and start payment. Init pulls bank details, the first-purchase flag, the base
 * price and the current end date from Module_Main and resets the form, so it has to run before the
 * page is used. StartPay then branches on Pay. Card opens a modal Win_ZeroPayView owned by the
 * main window, passing months and price parsed back from the formatted strings unless it is a
 * first purchase. Bank transfer requires a depositor name before ApiHelper.BankPay is called.
 */
using Newtonsoft.Json;
using 오픈마켓판매자수집기.Helper;
using 오픈마켓판매자수집기.Model;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace 오픈마켓판매자수집기.ViewModel
{
    public class PaymentViewModel : ObservableObject, IPageViewModel
    {
        public string Name => "PaymentViewModel";
        public MainWindowModel mainWindowModel { get; set; } = null;

        ICommand _DepositCommand;
        ICommand _CardCommand;
        ICommand _PayCommand;
        ICommand _MonthChangeCommand;
        /// <summary>
        /// 결제방법 1이면 무통장 , 0이면 카드
        /// </summary>
        string _Pay = "1";
        string _BuyName = "";
        string _Period = "1개월";
        string _Date = DateTime.Now.ToString("yyyy-MM-dd");
        string _BankHolder = "";
        string _BankInfo = "";
        /// <summary>
        /// Holds "1" or "0" as text; Init derives it from Module_Main.IsFirst, and StartPay
        /// compares it to "1" to choose the card dialog that takes no period or price.
        /// </summary>
        string _IsFirst = "";
        /// <summary>
        /// Starts as the raw product price string; Init and MonthChangeCommand replace it with a
        /// comma-formatted value, which is why StartPay strips commas before parsing it.
        /// </summary>
        string _Price = Module_Main.Product_Price;
        /// <summary>
        /// Each entry is an integer followed by "개월", which MonthChangeCommand and StartPay strip
        /// before int.Parse; an entry without a leading integer would make those parses throw.
        /// </summary>
        ObservableCollection<string> _PeriodList = new ObservableCollection<string>() {
           "1개월",
           "3개월",
           "6개월",
           "12개월"
        };

        public PaymentViewModel(MainWindowModel mainWindowModel)
        {
            this.mainWindowModel = mainWindowModel;
        }

        /// <summary>
        /// 입금 Command
        /// </summary>
        public ICommand DepositCommand
        {
            get
            {
                if (_DepositCommand == null) _DepositCommand = new RelayCommand(param => Pay = "1");
                return _DepositCommand;
            }
        }

        /// <summary>
        /// 카드 Command
        /// </summary>
        public ICommand CardCommand
        {
            get
            {
                if (_CardCommand == null) _CardCommand = new RelayCommand(param => Pay = "0");
                return _CardCommand;
            }
        }

        /// <summary>
        /// 결제 Command
        /// </summary>
        public ICommand PayCommand
        {
            get
            {
                if (_PayCommand == null) _PayCommand = new RelayCommand(param => StartPay());
                return _PayCommand;
            }
        }

        /// <summary>
        /// 기간 변경 Command
        /// </summary>
        public ICommand MonthChangeCommand
        {
            get
            {
                if (_MonthChangeCommand == null)
                    _MonthChangeCommand = new RelayCommand(param =>
                    {
                        // Multiplies months by the integer base price before dividing by 1.1, then
                        // formats with thousands separators. For example, base "11000" and "3개월"
                        // give 33000 / 1.1, which formats as "30,000". The "#,###" format renders
                        // zero as an empty string.
                        Price = (int.Parse(Period.Replace("개월", string.Empty)) * int.Parse(Module_Main.Product_Price) / 1.1).ToString("#,###");
                        // Expiry extends from whichever is later. If the stored end date is now or
                        // already past, counting starts from today; otherwise it starts from that
                        // end date, so remaining paid days are kept.
                        if (DateTime.Compare(DateTime.Now, DateTime.Parse(Module_Main.EndDateTime)) >= 0)
                        {
                            // A month is counted as 30 days, so "6개월" adds 180 days.
                            Date = DateTime.Now.AddDays(30 * int.Parse(Period.Replace("개월", string.Empty))).ToString("yyyy-MM-dd");
                        }
                        else
                        {
                            Date = DateTime.Parse(Module_Main.EndDateTime).AddDays(30 * int.Parse(Period.Replace("개월", string.Empty))).ToString("yyyy-MM-dd");
                        }
                    });
                return _MonthChangeCommand;
            }
        }

        public ObservableCollection<string> PeriodList
        {
            get { return _PeriodList; }
            set
            {
                _PeriodList = value;
                OnPropertyChanged("PeriodList");
            }
        }

        /// <summary>
        /// 결제방식
        /// </summary>
        public string Pay
        {
            get { return _Pay; }
            set
            {
                _Pay = value;
                RaisePropertyChanged("Pay");
            }
        }

        /// <summary>
        /// 입금자명
        /// </summary>
        public string BuyName
        {
            get { return _BuyName; }
            set
            {
                _BuyName = value;
                RaisePropertyChanged("BuyName");
            }
        }
        public string Period
        {
            get { return _Period; }
            set
            {
                _Period = value;
                RaisePropertyChanged("Period");
            }
        }

        public string Date
        {
            get { return _Date; }
            set
            {
                _Date = value;
                RaisePropertyChanged("Date");
            }
        }

        public string BankHolder
        {
            get { return _BankHolder; }
            set
            {
                _BankHolder = value;
                RaisePropertyChanged("BankHolder");
            }
        }

        public string BankInfo
        {
            get { return _BankInfo; }
            set
            {
                _BankInfo = value;
                RaisePropertyChanged("BankInfo");
            }
        }

        public string IsFirst
        {
            get { return _IsFirst; }
            set
            {
                _IsFirst = value;
                RaisePropertyChanged("IsFirst");
            }
        }

        public string Price
        {
            get { return _Price; }
            set
            {
                _Price = value;
                RaisePropertyChanged("Price");
            }
        }

        public void Init()
        {
            BankHolder = Module_Main.bankInformation.account_holder;
            BankInfo = Module_Main.bankInformation.bank_name + " " + Module_Main.bankInformation.account_number;
            BuyName = "";
            IsFirst = Module_Main.IsFirst ? "1" : "0";
            // First-time buyers get Period "-1", which is not in PeriodList, and skip the Date
            // calculation below, so Date keeps whatever value it held before.
            if (IsFirst == "1") Period = "-1";
            Pay = "1";
            // Price for the default single month; for example "11000" / 1.1 formats as "10,000".
            Price = (int.Parse(Module_Main.Product_Price) / 1.1).ToString("#,###");
            if (IsFirst == "0")
            {
                Period = "1개월";
                // Same later-of rule as MonthChangeCommand, here for one 30-day month.
                if (DateTime.Compare(DateTime.Now, DateTime.Parse(Module_Main.EndDateTime)) >= 0)
                {
                    Date = DateTime.Now.AddDays(30).ToString("yyyy-MM-dd");
                }
                else
                {
                    Date = DateTime.Parse(Module_Main.EndDateTime).AddDays(30).ToString("yyyy-MM-dd");
                }
            }

        }


        void StartPay()
        {
            // Card path. IsFirst "1" opens the dialog with no period or price.
            if (Pay == "0")
            {
                if (IsFirst == "1")
                {
                    WindowView.Win_ZeroPayView win_ZeroPayView = new WindowView.Win_ZeroPayView();
                    win_ZeroPayView.Owner = Module_Main._MainWindow;
                    win_ZeroPayView.ShowDialog();
                }
                else
                {

                    // Reverses the display formatting, turning "3개월" into 3 and "30,000" into
                    // 30000. ShowDialog blocks until the dialog closes.
                    WindowView.Win_ZeroPayView win_ZeroPayView = new WindowView.Win_ZeroPayView(int.Parse(Period.Replace("개월", string.Empty)), int.Parse(Price.Replace(",", string.Empty)));
                    win_ZeroPayView.Owner = Module_Main._MainWindow;
                    win_ZeroPayView.ShowDialog();
                }
            }
            else
            {
                // Bank transfer proceeds only with a depositor name. ApiHelper.BankPay receives no
                // arguments from this view model.
                if (string.IsNullOrEmpty(BuyName))
                {
                    Module_Main.ShowMessageBox("", "입금자명을 입력해주세요.");
                }
                else
                    ApiHelper.BankPay();
            }
        }
    }
}
