/*
 * Base for bindable models: subclasses call OnPropertyChanged, which fills in the calling
 * property's name when none is given and does nothing without subscribers.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace NetSpeed2.Models
{
    public class CommonBase : INotifyPropertyChanged
    {

        
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            
        }

        public event PropertyChangedEventHandler PropertyChanged; 

       
    }
}
