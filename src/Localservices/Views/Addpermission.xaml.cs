using System;
using System.Collections.Generic;
using Acr.UserDialogs;
using Refit;
using VelroMex.Helpers;
using VelroMex.Localservices.Interfaces;
using VelroMex.Localservices.Models;
using VelroMex.Localservices.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Addpermission : ContentPage
    {
        public List<Permissions> _permissions { get; set; }
        public List<Permissions> permissionslst 
        {
            get
            {
                return _permissions;
            }
            set
            {
                _permissions = value;
                // Raises a change notification so bindings on permissionslst refresh when the list
                // is replaced.
                OnPropertyChanged(nameof(permissionslst));
            }
        }
        private IUserDialogs _Dialog = UserDialogs.Instance;
        public Addpermission(string userpermissionid, string roleids)
        {
            InitializeComponent();

            // Null, empty and "0" all mean there is no existing executive. Any other id selects
            // the management title.
            if (userpermissionid != "" && userpermissionid != "0" && userpermissionid != null)
            {
                Title = "Executive Management";
            }
            else
            {
                Title = "Add New Executives";
            }

            if (Device.RuntimePlatform == "iOS")
            {
                NavigationPage.SetBackButtonTitle(this, "Back");
            }
            BindingLeaftypes(roleids);
            this.BindingContext = new Executive_VM("addlist", userpermissionid);
        }

        /// <summary>
        /// Runs as async void and is not awaited by the constructor, so the binding context is set
        /// before the roles arrive. Any failure is caught here, because nothing outside can observe
        /// it.
        /// </summary>
        public async void BindingLeaftypes(string roleids)
        {
            try
            {
                // The loading indicator is hidden both after success and in the catch, so it never
                // stays up after the call ends.
                _Dialog.ShowLoading("", null);
                Permissionslist data = await RestService.For<IExecutive>(Commonsettings.ServicesAPI).Getpermissions();
                // Writing the backing field directly raises no change notification for
                // permissionslst; the check below still reads the new list through the getter.
                _permissions = data.ROW_DATA;
                if (permissionslst!=null  && permissionslst.Count>0 )
                {
                    // The same null, empty and "0" rule applies to role ids. In those cases the
                    // else branch lists every role unticked.
                    if (roleids != "" && roleids != "0" && roleids != null)
                    {
                        // The raw id string is kept on the view model as the starting set of
                        // checked roles.
                        Executive_VM.Checkedvalues = roleids;
                        string[] sepratorids;
                        // Role ids arrive comma-separated, e.g. "3,7". The match below compares
                        // exact strings, so " 7" with a space would not tick role 7.
                        sepratorids = roleids.Split(',');
                        foreach (string item1 in sepratorids)
                        {
                            foreach (var item in data.ROW_DATA)
                            {

                                CheckBox checkbox = new CheckBox
                                {
                                    Title = item.comments,
                                    Value = item.roleid.ToString(),
                                    BorderImageSource = "CheckBoxUnChecked.png",
                                    CheckedBackgroundImageSource = "CheckBoxUnChecked.png",
                                    CheckmarkImageSource = "CheckBoxChecked.png"

                                };
                                layoutinnercheckbox.Children.Add(checkbox);
                                layoutinnercheckbox.Children.Add(checkbox);
                                if (item.roleid.ToString() == item1)
                                {
                                    checkbox.IsChecked = true;
                                }
                            }
                        }                        
                    }
                    else
                    {
                        foreach (var item in data.ROW_DATA)
                        {

                            CheckBox checkboxx = new CheckBox
                            {
                                Title = item.comments,
                                Value = item.roleid.ToString(),
                                BorderImageSource = "CheckBoxUnChecked.png",
                                CheckedBackgroundImageSource = "CheckBoxUnChecked.png",
                                CheckmarkImageSource = "CheckBoxChecked.png"

                            };
                            layoutinnercheckbox.Children.Add(checkboxx);
                            layoutinnercheckbox.Children.Add(checkboxx);
                        }
                    }
                }
                _Dialog.HideLoading();
            }
            catch (Exception ex)
            {
                _Dialog.HideLoading();
            }
        }

    }
}
