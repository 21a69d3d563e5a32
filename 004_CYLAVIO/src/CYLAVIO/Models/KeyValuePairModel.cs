/*
 * Holds one key and value pair for binding. Each setter stores its field, then passes this object
 * and a StringTable string to KeyValuePairChangeNotifier.Raise. OnPropertyChanged raises
 * PropertyChanged only when a handler is attached.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Singletons;

namespace CYLAVIO.Models
{
	public class KeyValuePairModel : INotifyPropertyChanged
	{
		private string key;

		private string itemValue;

		public string Key
		{
			get
			{
				return key;
			}
			set
			{
				key = value;
				KeyValuePairChangeNotifier.Raise(this, StringTable.ReadInternedString(162730));
			}
		}

		public string Value
		{
			get
			{
				return itemValue;
			}
			set
			{
				itemValue = value;
				KeyValuePairChangeNotifier.Raise(this, StringTable.ReadInternedString(152530));
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public Action CloseAction { get; set; }

		public KeyValuePairModel()
		{
		}

		public KeyValuePairModel(string k, string v)
		{
			KeyValuePairKeySetter.Apply(this, k);
			KeyValuePairValueSetter.Apply(this, v);
		}

		/// <summary>
		/// When no name is passed, CallerMemberName fills in the caller's name, so a call from the
		/// Key setter gets "Key".
		/// </summary>
		protected internal virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
		{
			// Copying the handler to a local first means a handler removed after the null check
			// cannot lead to a null call.
			PropertyChangedEventHandler propertyChangedEventHandler = PropertyChanged;
			if (propertyChangedEventHandler != null)
			{
				PropertyChangedRaiser.Raise(propertyChangedEventHandler, this, PropertyChangedArgsFactory.Create2(propertyName));
			}
		}
	}
}
