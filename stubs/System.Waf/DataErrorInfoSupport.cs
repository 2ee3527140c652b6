// Stand-in for System.Waf.Foundation.DataErrorInfoSupport of the WPF Application Framework, which is
// not served here: IDataErrorInfo answers from the DataAnnotations validation attributes of an
// instance, those named by its [MetadataType] included.
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace System.Waf.Foundation
{
    public class DataErrorInfoSupport
    {
        private readonly object instance;

        public DataErrorInfoSupport(object instance)
        {
            if (instance == null) { throw new ArgumentNullException("instance"); }
            this.instance = instance;
            Type type = instance.GetType();
            TypeDescriptor.AddProviderTransparent(new AssociatedMetadataTypeTypeDescriptionProvider(type), type);
        }

        /// <summary>The errors of the whole instance, one a line; empty when it is valid.</summary>
        public string Error
        {
            get { return Validate(null); }
        }

        /// <summary>The errors of one member, one a line; empty when it is valid.</summary>
        public string this[string memberName]
        {
            get { return Validate(memberName); }
        }

        private string Validate(string memberName)
        {
            var results = new List<ValidationResult>();
            if (string.IsNullOrEmpty(memberName))
            {
                Validator.TryValidateObject(instance, new ValidationContext(instance, null, null), results, true);
            }
            else
            {
                PropertyDescriptor property = TypeDescriptor.GetProperties(instance)[memberName];
                if (property == null) { throw new ArgumentException("No property " + memberName + " on " + instance.GetType().Name, "memberName"); }
                var context = new ValidationContext(instance, null, null) { MemberName = memberName };
                Validator.TryValidateProperty(property.GetValue(instance), context, results);
            }
            return string.Join(Environment.NewLine, results.Select(r => r.ErrorMessage));
        }
    }
}
