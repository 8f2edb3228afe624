using System.ComponentModel;

namespace VelroMex.Signin.ViewModels
{
    public class Signinviewmodel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
