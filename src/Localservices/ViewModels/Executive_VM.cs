/*
 * Backs two kinds of executive pages, chosen by the constructor's page argument. With "list" it
 * loads the user's executives, switches between a list view and an empty-state view, and wires
 * commands to add, open or delete an executive. Any other value loads roles and businesses for two
 * radio-style popups and, given a userpermissionid, fills the form from the server. addpermission
 * validates the form together with the static Checkedvalues, posts the executive and, on success,
 * replaces the two top pages with a new executive list. Handlers find their controls by name on
 * the top page of the navigation stack.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using VelroMex.Localservices.Models;
using Refit;
using Newtonsoft.Json;
using VelroMex.Localservices.Interfaces;
using VelroMex.Helpers;
using VelroMex.Localservices.Views;
using Acr.UserDialogs;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using VelroMex.Localservices.ViewModels;

namespace VelroMex.Localservices.ViewModels
{
    public class Executive_VM : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Only the commands for the mode chosen in the constructor are created; the others stay
        /// null.
        /// </summary>
        public Command Tapaddexecutive { get; set; }
        public Command Taprole { get; set; }
        public Command Openroles { get; set; }
        public Command PopupContentTap { get; set; }
        public Command ContentViewTap { get; set; }
        public Command Tapbusiness { get; set; }
        public Command Openbusiness { get; set; }
        public Command PopupbizContentTap { get; set; }
        public Command bizContentViewTap { get; set; }
        public Command Tapaddpermission { get; set; }

        public Command Tapgoexecutive { get; set; }
        public Command Taptodeleteexecutive { get; set; }

        /// <summary>
        /// These static fields are shared across all Executive_VM instances; Addpermission empties
        /// both for a new executive. Checkedtext starts empty: unticking a box that an edit ticked
        /// splits it before any tick has added to it.
        /// </summary>
        public static string Checkedvalues;
        public static string Checkedtext = "";


        /* Views Onchange Notification*/
        public List<Roles> _roles { get; set; } = new List<Roles>();

        /// <summary>
        /// bizlist is a plain auto-property and raises no change, so Openbizpopup rebinds the
        /// ListView itself each time it opens.
        /// </summary>
        public List<Business_Details> bizlist { get; set; } = new List<Business_Details>();
        /// <summary>
        /// Raises a change when Getroles replaces the list; _roles starts as an empty list, so the
        /// role popup can open before the request finishes.
        /// </summary>
        public List<Roles> roleslst
        {
            get
            {
                return _roles;
            }
            set
            {
                _roles = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("roleslst"));
            }
        }
        public List<Executive> _exelst { get; set; }

        /// <summary>
        /// Stays null until Getexecutive assigns the server's rows.
        /// </summary>
        public List<Executive> exelst
        {
            get
            {
                return _exelst;
            }
            set
            {
                _exelst = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("exelst"));
            }
        }
        public string _name = "";
        public string UName
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("UName"));
            }
        }
        /// <summary>
        /// Getexecutive sets Visible and NoexeVisible as an opposite pair; Fillexecutive sets
        /// Visible to false on its own.
        /// </summary>
        public bool _visible = true;
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                _visible = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Visible"));
            }
        }
        public bool _noexevisible = false;
        public bool NoexeVisible
        {
            get
            {
                return _noexevisible;
            }
            set
            {
                _noexevisible = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("NoexeVisible"));
            }
        }
        public string _email = "";
        public string UEmail
        {
            get
            {
                return _email;
            }
            set
            {
                _email = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("UEmail"));
            }
        }
        /// <summary>
        /// Stays Executive until the user picks a role or Fillexecutive loads one; the role popup
        /// marks the entry whose rolename equals this text.
        /// </summary>
        public string _role = "Executive";
        public string role
        {
            get
            {
                return _role;
            }
            set
            {
                _role = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("role"));
            }
        }
        public string _business = "";
        public string business
        {
            get
            {
                return _business;
            }
            set
            {
                _business = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("business"));
            }
        }
        /// <summary>
        /// Unlike the other properties, the setter raises no change notification.
        /// </summary>
        string _Selectcountry = "+1";
        public string Selectcountry
        {
            get
            {
                return _Selectcountry;
            }
            set
            {
                _Selectcountry = value;
            }
        }
        public string _mobileno = "";
        public string Mobileno
        {
            get
            {
                return _mobileno;
            }
            set
            {
                _mobileno = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Mobileno"));
            }
        }
        /// <summary>
        /// Starts true, and validateform resets it to true before running its checks.
        /// </summary>
        bool validate = true;
        IUserDialogs dialog = UserDialogs.Instance;
        /// <summary>
        /// Any page value other than list sets up the add or edit form. An empty userpermissionid
        /// means a new executive, so Fillexecutive is skipped. The async loaders start without
        /// being awaited, so the constructor returns before roles, businesses or executive data
        /// arrive.
        /// </summary>
        public Executive_VM(string page, string userpermissionid)
        {
            if (page == "list")
            {
                Getexecutive();
                Tapaddexecutive = new Command(Gotoaddexecutive);
                Tapgoexecutive = new Command<Executive>(Gotoexecutive);
                Taptodeleteexecutive = new Command<Executive>(deleteexecutive);
            }
            else
            {
                Taprole = new Command<Roles>(Selectrole);
                PopupContentTap = new Command(Closepopupcontent);
                ContentViewTap = new Command(CloseContentview);
                Openroles = new Command<Roles>(Openrolespopup);

                PopupbizContentTap = new Command(Closebizpopupcontent);
                bizContentViewTap = new Command(ClosebizContentview);
                Openbusiness = new Command<Business_Details>(Openbizpopup);
                Tapbusiness = new Command<Business_Details>(Selectbusiness);
                Tapaddpermission = new Command(addpermission);
                Getroles();
                GetPrimeAds();
                if (userpermissionid != "") { Fillexecutive(userpermissionid); }

            }
          
        }

        /// <summary>
        /// Loads the businesses linked to the signed-in user's email and preselects the first
        /// title. With no rows, bizlist and business keep their empty defaults; any exception, a
        /// null response included, is caught and discarded.
        /// </summary>
        public async void GetPrimeAds()
        {
            try
            {
                var _apiExecutiveServices = RestService.For<IExecutive>(Commonsettings.ServicesAPI);
                var resultObj2 = await _apiExecutiveServices.Getbusiness(Commonsettings.UserEmail);
                if (resultObj2.ROW_DATA.Count > 0)
                {
                    bizlist = resultObj2.ROW_DATA;
                    business = bizlist.FirstOrDefault().title;
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message + ex.StackTrace;
            }
        }


        //Biz Popup
        public void Selectbusiness(Business_Details popContent)
        {
            // Copies the tapped item's title into business, darkens the lblbiz label and hides the
            // business popup; the top page must contain lblbiz and bizcontentlayout.
            Page page = GetCurrentPage();
            business = popContent.title;
            ((Label)page.FindByName("lblbiz")).TextColor = Color.FromHex("#212121");
            var bizcontentlayout = page.FindByName<ContentView>("bizcontentlayout");
            bizcontentlayout.IsVisible = false;
        }

        public void Openbizpopup(Business_Details popContent)
        {

            Page page = GetCurrentPage();
            ContentView contentlayout = page.FindByName<ContentView>("bizcontentlayout");
            ListView listdata = page.FindByName<ListView>("bizlistdata");
            // Titles are compared as exact strings, so at most the items equal to business get the
            // checked image and all others the unchecked one.
            foreach (Business_Details biz in bizlist)
            {
                if (business == biz.title)
                {
                    biz.image = "RadioButtonChecked.png";
                }
                else
                {
                    biz.image = "RadioButtonUnChecked.png";
                }
            }
            // Setting ItemsSource to null before assigning the same list makes the ListView
            // rebuild its rows, so the new radio images show even though the list reference is
            // unchanged.
            listdata.ItemsSource = null;
            listdata.ItemsSource = bizlist;
            contentlayout.IsVisible = true;
        }

        //Rollspopup
        public void Openrolespopup(Roles popContent)
        {
            // Uses the same radio marking and rebinding as Openbizpopup, matching role against
            // each rolename and showing the popup named contentlayout.
            Page page = GetCurrentPage();
            ContentView contentlayout = page.FindByName<ContentView>("contentlayout");
            ListView listdata = page.FindByName<ListView>("listdata");
            foreach (Roles roleitem in roleslst)
            {
                if(role == roleitem.rolename)
                {
                    roleitem.checkimg = "RadioButtonChecked.png";
                }
                else
                {
                    roleitem.checkimg = "RadioButtonUnChecked.png";
                }
            }
            listdata.ItemsSource = null;
            listdata.ItemsSource = roleslst;
            contentlayout.IsVisible = true;
        }
        public void Selectrole(Roles popContent)
        {
            Page page = GetCurrentPage();
            // Copies the tapped role's name into role, then darkens lblrole and hides the role
            // popup.
            role = popContent.rolename;
            ((Label)page.FindByName("lblrole")).TextColor = Color.FromHex("#212121");
            var contentlayout = page.FindByName<ContentView>("contentlayout");
            contentlayout.IsVisible = false;
        }
        public void Closebizpopupcontent()
        {
            // Sets the business popup visible rather than hiding it, so a tap routed here leaves
            // the popup open; ClosebizContentview is the handler that hides it.
            var page = GetCurrentPage();
            var contentlayout = page.FindByName<ContentView>("bizcontentlayout");
            contentlayout.IsVisible = true;
        }

        public void ClosebizContentview()
        {
            Page page = GetCurrentPage();
            var contentlayout = page.FindByName<ContentView>("bizcontentlayout");
            contentlayout.IsVisible = false;
        }
        public void Closepopupcontent()
        {
            // Sets the role popup visible, so a tap routed here leaves it open; CloseContentview
            // hides it.
            var page = GetCurrentPage();
            var contentlayout = page.FindByName<ContentView>("contentlayout");
            contentlayout.IsVisible = true;
        }

        public void CloseContentview()
        {
            Page page = GetCurrentPage();
            var contentlayout = page.FindByName<ContentView>("contentlayout");
            contentlayout.IsVisible = false;
        }
       
        /// <summary>
        /// Replaces roleslst with the server's roles through the notifying setter; if the request
        /// fails, the list keeps its previous contents.
        /// </summary>
        public async void Getroles()
        {
            try
            {
                var _apiServices = RestService.For<IExecutive>(Commonsettings.ServicesAPI);
                roleslst = (await _apiServices.Getroles()).ROW_DATA;
            }
            catch (Exception ex)
            {
                string msg = ex.Message + ex.StackTrace;
            }
        }


        /// <summary>
        /// Pushes Addpermission with two empty ids; the push is not awaited.
        /// </summary>
        public void Gotoaddexecutive()
        {
            var page = GetCurrentPage();
            page.Navigation.PushAsync(new Addpermission("", ""));
        }

        public Page GetCurrentPage()
        {
            return Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault();
        }

        /// <summary>
        /// validateform stores its result in the validate field, and that field is what gets
        /// checked here. async void, so callers cannot await it; a failed request is caught here.
        /// </summary>
        public async void addpermission()
        {
            validateform();
            if (validate)
            {
                try
                {
                    dialog.ShowLoading();
                    var _apiServices = RestService.For<IExecutive>(VelroMex.Helpers.Commonsettings.ServicesAPI);
                    var adduser = await _apiServices.Addexecutive(UEmail, UName, Commonsettings.UserEmail,role,Checkedvalues,Mobileno);
                    // Branches on the server's exact result text; already exists/invalid is shown
                    // to the user as the three-executive limit.
                    if(adduser.resultinformation=="inserted success")
                    {
                        dialog.HideLoading();
                        var page = GetCurrentPage();
                        // Removes the top stack entry twice, reading Count afresh each time, then
                        // pushes a new Executivelist. A stack A, B, C becomes A, then A plus the
                        // new list page, so the new page replaces both removed ones.
                        page.Navigation.RemovePage(page.Navigation.NavigationStack[page.Navigation.NavigationStack.Count - 1]);
                        page.Navigation.RemovePage(page.Navigation.NavigationStack[page.Navigation.NavigationStack.Count - 1]);
                        await page.Navigation.PushAsync(new VelroMex.Localservices.Views.Executivelist());
                    }
                    else if(adduser.resultinformation=="already exists/invalid")
                    {
                        dialog.HideLoading();
                        var confirm = await dialog.ConfirmAsync("You can add 3 executives only", "", "OK");
                    }
                }
                catch (Exception ex)
                {
                    dialog.HideLoading();
                }
            }
    
        }

        /// <summary>
        /// The checks form a fixed else-if chain, so only the first failure is toasted: email
        /// present, name of letters and spaces, email pattern, at least one right in Checkedvalues,
        /// mobile present, at least ten characters, then CheckValidPhone. UEmail and UName must be
        /// non-null; both start as empty strings.
        /// </summary>
        public bool validateform()
        {
            validate = true;
            if (UEmail.Trim().Length == 0)
            {
                validate = false;
                dialog.Toast("Please enter your email");
            }
            else if (!CheckAplhaOnly(UName))
            {
                validate = false;
                dialog.Toast("Please enter a valid username");
            }
            else if (!CheckValidEmail(UEmail))
            {
                validate = false;
                dialog.Toast("Please enter valid email id");

            }
            else if (Checkedvalues == "" || Checkedvalues == null)
            {
                validate = false;
                dialog.Toast("Please select Rights");

            }
            else if (string.IsNullOrEmpty(Mobileno))
            {
                validate = false;
                dialog.Toast("Enter your mobile number");

            }
            else if (Mobileno.Length < 10)
            {
                validate = false;
                dialog.Toast("Please enter a 10-digit mobile number");
            }
            else if (!CheckValidPhone(Mobileno))
            {
                validate = false;
                dialog.Toast("Please enter valid mobile number");
            }
            return validate;
        }

        /// <summary>
        /// True when any of the first six characters differs from the first one and the string is
        /// longer than six; 0000001234 fails, 9876543210 passes at index 1.
        /// </summary>
        private bool CheckValidPhone(string inputPhone)
        {
            bool isvalid = false;
            string firstnumber = inputPhone.Substring(0, 1);
            if (inputPhone.Length > 6)
            {
                for (int i = 0; i < 6; i++)
                {
                    if (inputPhone[i].ToString() != firstnumber)
                    {
                        isvalid = true;
                    }
                }
            }
            return isvalid;
        }

        /// <summary>
        /// Accepts only letters A to Z in either case and spaces, at least one character: ab cd
        /// passes, while ab2 and an empty string fail.
        /// </summary>
        private bool CheckAplhaOnly(string inputString)
        {
            return Regex.IsMatch(inputString, @"^[a-zA-Z ]+$");
        }

        private bool CheckValidEmail(string inputEmail)
        {
            return Regex.IsMatch(inputEmail, @"^[\W]*([\w+\-.%]+@[\w\-.]+\.[A-Za-z] {2,4}[\W]*,{1}[\W]*)*([\w+\-.%]+@[\w\-.]+\.[A-Za-z]{2,4})[\W]*$", RegexOptions.IgnoreCase);
        }


        /// <summary>
        /// Loads the executives created under the signed-in user's email, then shows the list view
        /// when there is at least one row and the empty-state view otherwise. The loading dialog is
        /// hidden on both branches and on failure; after a failure, exelst and both flags keep
        /// their earlier values.
        /// </summary>
        public async void Getexecutive()
        {
            try
            {
                dialog.ShowLoading();
                var _apiServices = RestService.For<IExecutive>(VelroMex.Helpers.Commonsettings.ServicesAPI);
                var result = await _apiServices.Getexecutive(Commonsettings.UserEmail);
                exelst = result.ROW_DATA;
                if (result.ROW_DATA.Count() > 0)
                {
                    NoexeVisible = false;
                    Visible = true;
                    dialog.HideLoading();
                }
                else
                {
                    NoexeVisible = true;
                    Visible = false;
                    dialog.HideLoading();
                }
            }
            catch (Exception ex)
            {
                dialog.HideLoading();
                string msg = ex.Message + ex.StackTrace;
            }
        }

        public async void deleteexecutive(Executive exe)
        {
            try
            {
                dialog.ShowLoading();
                var _apiServices = RestService.For<IExecutive>(VelroMex.Helpers.Commonsettings.ServicesAPI);
                // The server call identifies the executive by its email id.
                var result = await _apiServices.Deleteexecutive(exe.emailid);
                // The list is reloaded only when the server returns a non-empty result. A null result
                // throws here, and the exception is caught below.
                if (result.resultinformation != "") { Getexecutive(); }
                // Getexecutive is not awaited, so this line runs right after Getexecutive has
                // shown its own loading dialog and started its request.
                dialog.HideLoading();
            }
            catch (Exception ex)
            {
                dialog.HideLoading();
            }
        }

        public async void Gotoexecutive(Executive exe)
        {
            try
            {
                // Opens the form for an existing executive, passing its userpermissionid and
                // roleid; a failed navigation is caught and discarded.
                await GetCurrentPage().Navigation.PushAsync(new Addpermission(exe.userpermissionid, exe.roleid));
            }
            catch (Exception ex)
            {
                string msg = ex.Message + ex.StackTrace;
            }
        }

        /// <summary>
        /// Fills the form from the rows the server returns for this userpermissionid and hides the
        /// view bound to Visible. With no rows the form keeps its defaults, including the Executive
        /// role.
        /// </summary>
        public async void Fillexecutive(string userpermissionid)
        {
            try
            {
                dialog.ShowLoading();
                var page = GetCurrentPage();
                var _apiServices = RestService.For<IExecutive>(VelroMex.Helpers.Commonsettings.ServicesAPI);
                var result = await _apiServices.Fillexecutive(userpermissionid);
                if (result.ROW_DATA.Count() > 0)
                {
                    Visible = false;
                    // Each field calls LastOrDefault again, and all four read the same last row.
                    UEmail = result.ROW_DATA.LastOrDefault().emailid;
                    UName = result.ROW_DATA.LastOrDefault().loginname;
                    role = result.ROW_DATA.LastOrDefault().designation;
                    Mobileno = result.ROW_DATA.LastOrDefault().mobileno;
                }
                dialog.HideLoading();
            }
            catch (Exception ex)
            {
                string msg = ex.Message + ex.StackTrace;
                dialog.HideLoading();
            }
        }
    }
}
