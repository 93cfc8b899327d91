/*
 * Stores arbitrary named values in a case-insensitive dictionary and exposes them in two ways: as
 * dynamic members through DynamicObject, and as component-model properties through
 * ICustomTypeDescriptor, so a property grid or data binding sees one property per entry. Dynamic
 * sets add or overwrite entries. GetProperties builds a fresh DynamicPropertyDescriptor for each
 * entry, and those descriptors read and write the same dictionary, so edits from either side are
 * visible to the other. The remaining descriptor members defer to TypeDescriptor's default
 * handling.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Dynamic;
using System.Linq;

namespace ZENMETRA.Services.Settings.ControlPanel.DTOs
{
    public class DynamicObjectDTO : DynamicObject, ICustomTypeDescriptor
    {
        #region Properties

        /// <summary>
        /// Keys ignore case, so setting "Port" and then "port" overwrites one entry rather than
        /// creating two.
        /// </summary>
        internal readonly IDictionary<string, object> dynamicProperties = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// Attributes for each property name, matched with the same case rule. A name that has no
        /// entry here gets an empty attribute array when its descriptor is built.
        /// </summary>
        private readonly IDictionary<string, Attribute[]> dynamicAttributes = new Dictionary<string, Attribute[]>(StringComparer.InvariantCultureIgnoreCase);

        #endregion Properties

        /// <summary>
        /// Returns false for a name with no entry, so reading an unknown member through dynamic
        /// fails at the call site instead of yielding null.
        /// </summary>
        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            return this.dynamicProperties.TryGetValue(binder.Name, out result);
        }

        /// <summary>
        /// Always succeeds. Null values are stored like any other value, and an existing key keeps
        /// its first spelling while its value is replaced.
        /// </summary>
        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            this.dynamicProperties[binder.Name] = value;

            return true;
        }

        #region ICustomTypeDescriptor impl
        public PropertyDescriptorCollection GetProperties()
        {
            return this.Internal_GetProperties();
        }

        /// <summary>
        /// A new collection is built on every call, so properties added since the last call appear
        /// as well.
        /// </summary>
        private PropertyDescriptorCollection Internal_GetProperties()
        {
            Attribute[] empty = new Attribute[0];

            List<DynamicPropertyDescriptor> propertyDescriptors = new List<DynamicPropertyDescriptor>();
            foreach (var entry in dynamicProperties)
            {
                var key = entry.Key;

                // The property type comes from the value's runtime type. Port = 8080 yields an
                // Int32 property, while a null value is reported as string.
                var propertyDescriptor = new DynamicPropertyDescriptor(this, key, entry.Value != null ? entry.Value.GetType() : typeof(string),
                    this.dynamicAttributes.ContainsKey(key) ? this.dynamicAttributes[key] : empty);

                propertyDescriptors.Add(propertyDescriptor);
            }

            // Sorting by display name, which defaults to the key, makes the order independent of
            // insertion order. For example, "Port" and "Host" are listed as Host, Port.
            var orderedPropertyDescriptors = propertyDescriptors.OrderBy(p => p.DisplayName).ToArray();
            return new PropertyDescriptorCollection(orderedPropertyDescriptors);
        }

        /// <summary>
        /// The attribute filter is ignored, so every entry is returned.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return this.GetProperties();
        }

        /// <summary>
        /// Passing true tells TypeDescriptor not to call back into this object's own
        /// ICustomTypeDescriptor members, which would otherwise recurse. The same reason applies to
        /// the calls below.
        /// </summary>
        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// Descriptors act on this instance itself, so this method returns the instance rather than
        /// a wrapped object.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        #endregion ICustomTypeDescriptor impl

        /// <summary>
        /// Ignores the component argument it is given and always works on the DynamicObjectDTO
        /// captured at construction.
        /// </summary>
        internal class DynamicPropertyDescriptor : PropertyDescriptor
        {
            private readonly DynamicObjectDTO businessObject;
            private readonly Type propertyType;

            /// <summary>
            /// The type is fixed when the descriptor is created. If a value later changes to
            /// another type, the type is only updated after GetProperties is called again.
            /// </summary>
            public DynamicPropertyDescriptor(DynamicObjectDTO businessObject, string propertyName, Type propertyType, Attribute[] propertyAttributes)
                : base(propertyName, propertyAttributes)
            {
                this.businessObject = businessObject;
                this.propertyType = propertyType;
            }

            public override bool CanResetValue(object component)
            {
                return true;
            }

            /// <summary>
            /// Looks up the value through the case-insensitive dictionary using the descriptor's
            /// Name.
            /// </summary>
            public override object GetValue(object component)
            {
                return this.businessObject.dynamicProperties[this.Name];
            }

            public override void ResetValue(object component)
            {
            }

            public override void SetValue(object component, object value)
            {
                this.businessObject.dynamicProperties[this.Name] = value;
            }

            /// <summary>
            /// Returning false means designers and serializers treat the value as not needing to be
            /// persisted.
            /// </summary>
            public override bool ShouldSerializeValue(object component)
            {
                return false;
            }

            public override Type ComponentType
            {
                get { return typeof(DynamicObjectDTO); }
            }

            public override bool IsReadOnly
            {
                get { return false; }
            }

            public override Type PropertyType
            {
                get { return this.propertyType; }
            }
        }
    }
}
