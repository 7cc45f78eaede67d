using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace LanviTia.Generic.Business.Model
{
    /// <summary>
    /// Base of the edited records. A property set through SetProperty marks the record changed
    /// (HasChanges, read by the mappers before they write) and notifies the bindings. BeginEdit
    /// keeps a copy of the values, which CancelEdit restores and NoBeginChangesExist and
    /// DeletedChanged compare against. Data errors come from ValidateProperty.
    /// </summary>
    public abstract class ModelBase : INotifyPropertyChanged, IEditableObject, IDataErrorInfo
    {
        private Dictionary<PropertyInfo, object> beginValues;

        public event PropertyChangedEventHandler PropertyChanged;

        [NotMapped]
        public bool HasChanges { get; set; }

        protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }
            field = value;
            HasChanges = true;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private IEnumerable<PropertyInfo> EditedProperties()
        {
            return GetType().GetProperties().Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0
                && p.Name != "HasChanges" && (p.PropertyType.IsValueType || p.PropertyType == typeof(string)));
        }

        public void BeginEdit()
        {
            if (beginValues == null)
            {
                beginValues = EditedProperties().ToDictionary(p => p, p => p.GetValue(this));
            }
        }

        public void CancelEdit()
        {
            if (beginValues != null)
            {
                foreach (var entry in beginValues)
                {
                    entry.Key.SetValue(this, entry.Value);
                }
                beginValues = null;
            }
        }

        public void EndEdit()
        {
            beginValues = null;
        }

        /// <summary>
        /// True when no value differs from the one held at BeginEdit (or no edit is open).
        /// </summary>
        public bool NoBeginChangesExist()
        {
            return beginValues == null || beginValues.All(v => Equals(v.Key.GetValue(this), v.Value));
        }

        /// <summary>
        /// True when the soft-delete flag (IsDeleted) differs from the one held at BeginEdit.
        /// </summary>
        public bool DeletedChanged()
        {
            var isDeletedProperty = beginValues?.Keys.FirstOrDefault(p => p.Name == "IsDeleted");
            return isDeletedProperty != null && !Equals(isDeletedProperty.GetValue(this), beginValues[isDeletedProperty]);
        }

        protected virtual string ValidateProperty(string propertyName)
        {
            return null;
        }

        string IDataErrorInfo.Error
        {
            get { return null; }
        }

        string IDataErrorInfo.this[string columnName]
        {
            get { return ValidateProperty(columnName); }
        }
    }
}
