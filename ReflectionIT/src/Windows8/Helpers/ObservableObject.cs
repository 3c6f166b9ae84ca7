using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace ReflectionIT.Windows8.Helpers
{
    /// <summary>
    /// Base of the models: raises PropertyChanged by name or from a property expression such as
    /// () => Total.
    /// </summary>
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged<T>(Expression<Func<T>> property)
        {
            OnPropertyChanged(((MemberExpression)property.Body).Member.Name);
        }
    }
}
