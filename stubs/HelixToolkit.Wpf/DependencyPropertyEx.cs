// Stands in for HelixToolkit.Wpf: registering dependency properties with a typed change callback.
using System;
using System.Windows;

namespace HelixToolkit.Wpf
{
    public static class DependencyPropertyEx
    {
        /// <summary>
        /// Registers a dependency property of TOwner with that default, calling changed with the owner when the value changes.
        /// </summary>
        public static DependencyProperty Register<TProperty, TOwner>(string name, TProperty defaultValue, Action<TOwner, DependencyPropertyChangedEventArgs> changed = null)
            where TOwner : DependencyObject
        {
            PropertyChangedCallback callback = null;
            if (changed != null)
            {
                callback = (d, e) => changed((TOwner)d, e);
            }
            return DependencyProperty.Register(name, typeof(TProperty), typeof(TOwner), new PropertyMetadata(defaultValue, callback));
        }
    }
}
