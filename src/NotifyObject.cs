/*
 * Same notification helpers as NotifyControl, but for plain objects. SetProperty assigns the value
 * and then raises PropertyChanged with the caller's member name, with no equality check, and
 * RaisePropertyChanged raises it for a given name.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace EPDViewerLib
{
    public class NotifyObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void SetProperty<T>(ref T property, T value, [CallerMemberName] string memberName = "")
        {
            property = value;
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(memberName));
        }

        public void RaisePropertyChanged(string memberName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(memberName));
        }
    }
}
