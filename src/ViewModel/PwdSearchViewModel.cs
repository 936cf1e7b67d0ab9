/*
 * Drives the find-ID / find-password page, where one form of name, phone and email fields serves
 * both modes and Visible ("0" for ID, "1" for password) selects which mode is active. PWCommand
 * and IDCommand switch the mode and clear the fields. IdSearchOkCommand dispatches to
 * ApiHelper.FindID or FindPW according to that mode. The remaining commands either set VisibleIDX
 * on the shared MainWindowModel to change page or open a web page.
 */
using 오픈마켓판매자수집기.Helper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Input;
using Newtonsoft.Json;
using 오픈마켓판매자수집기.Model;
namespace 오픈마켓판매자수집기.ViewModel
{
    public class PwdSearchViewModel : ObservableObject, IPageViewModel
    {
        public string Name => "PwdSearchViewModel";
        private MainWindowModel MainWindowModel;

        string _userEmail = "";
        string _userName = "";
        string _userHP = "";
        /// <summary>
        /// Mode flag read by IdSearchOkCommand; any value other than "0" runs the password search.
        /// </summary>
        string _Visible = "0";
      
        public PwdSearchViewModel(MainWindowModel mainWindowModel)
        {
            MainWindowModel = mainWindowModel;
            // The chained assignment sets all three fields to empty and raises a change
            // notification for each.
            userName=userHP= userEmail =string.Empty;
        }

        ICommand _CancelCommand;
        ICommand _NoticeCommand;
        ICommand _PWCommand;
        ICommand _IDCommand;
        ICommand _GotoHPCommand;
        ICommand _IdSearchOkCommand;
        public string userEmail { get { return _userEmail; } set { _userEmail = value; OnPropertyChanged("userEmail"); } }
        public string userName { get { return _userName; } set { _userName = value; OnPropertyChanged("userName"); } }
        public string userHP { get { return _userHP; } set { _userHP = value; OnPropertyChanged("userHP"); } }

        public string Visible { get { return _Visible; } set { _Visible = value; RaisePropertyChanged("Visible"); } }



        public ICommand CancelCommand
        {
            get
            {
                // Sets the shared main model's VisibleIDX to 0; NoticeCommand below uses 8.
                if (_CancelCommand == null)
                    _CancelCommand = new RelayCommand(param => MainWindowModel.VisibleIDX = 0);

                return _CancelCommand;
            }
        }

        public ICommand NoticeCommand
        {
            get
            {
                if (_NoticeCommand == null)
                    _NoticeCommand = new RelayCommand(param => MainWindowModel.VisibleIDX = 8);
                return _NoticeCommand;
            }
        }

        public ICommand PWCommand
        {
            get
            {
                if (_PWCommand == null)
                    _PWCommand = new RelayCommand(param =>
                    {
                        userName = userEmail = userHP = string.Empty;
                        Visible = "1";
                    });
                return _PWCommand;
            }
        }


        public ICommand IDCommand
        {
            get
            {
                if (_IDCommand == null)
                    _IDCommand = new RelayCommand(param => {
                        userName = userEmail = userHP = string.Empty;
                        Visible = "0";
                     });

                return _IDCommand;
            }
        }

        public ICommand GotoHPCommand
        {
            get
            {
                if (_GotoHPCommand == null)
                    _GotoHPCommand = new RelayCommand(param => GotoHP());

                return _GotoHPCommand;
            }
        }


        public ICommand IdSearchOkCommand
        {
            get
            {
                if (_IdSearchOkCommand == null)
                    _IdSearchOkCommand = new RelayCommand(param =>
                    {
                        // Only "0" means ID search. The ID request sends name and phone but not
                        // email, while the password request sends all three.
                        if (Visible == "0")
                        {
                            FindID();
                        }
                        else
                        {
                            FindPW();
                        }
                    });

                return _IdSearchOkCommand;
            }
        }

        void FindID()
        {
            ApiHelper.FindID(userName , userHP);
        }

        void FindPW()
        {
            ApiHelper.FindPW(userName, userEmail, userHP);
        }

        void GotoHP()
        {
            try
            {
                // Any exception from launching the browser is caught and ignored, so on failure
                // the command simply does nothing.
                Process.Start("https://seller.example/");
            }
            catch { }
        }

        /// <summary>
        /// Clears the input fields but leaves Visible, so the page reopens in whichever mode it was
        /// last in.
        /// </summary>
        public void init ()
        {           
            userName = userEmail = userHP = string.Empty;
        }

        public override bool Equals(object obj)
        {
            PwdSearchViewModel other = obj as PwdSearchViewModel;
            // Two instances count as equal when their MainWindowModel values are equal, regardless
            // of the entered fields.
            return other != null && EqualityComparer<MainWindowModel>.Default.Equals(MainWindowModel, other.MainWindowModel);
        }
    }
}
