// Stand-in for System.Waf.Foundation.Model of the WPF Application Framework, which is not served
// here: the base of the project's observable classes.
using System.ComponentModel;

namespace System.Waf.Foundation
{
    [Serializable]
    public abstract class Model : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }
    }
}
