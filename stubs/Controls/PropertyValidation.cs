// Stand-in for the host workbench framework: validation of property values edited in the workbench's controls.
using System;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.UI
{
    /// <summary>
    /// Why a validation is run.
    /// </summary>
    public enum ValidationScenario
    {
        UserInput
    }

    /// <summary>
    /// Limits on what the user may type for a property.
    /// </summary>
    public interface IUserInputConstraints
    {
    }

    /// <summary>
    /// An object that tells whether values of its properties are valid, and why not.
    /// </summary>
    public interface IPropertyValid
    {
        bool IsValid(string propertyName);

        bool IsValid(string propertyName, out MultiLanguageStringData invalidReason);

        bool IsValid(string propertyName, object valueToValidate);

        bool IsValid(string propertyName, object valueToValidate, out MultiLanguageStringData invalidReason);

        bool IsValid(string propertyName, object valueToValidate, out MultiLanguageStringData invalidReason, ValidationScenario reason);

        IUserInputConstraints GetUserInputConstraints(string propertyName);
    }

    /// <summary>
    /// A text to show later, kept as its id and the type whose resources hold it.
    /// </summary>
    public class MultiLanguageStringData
    {
        private readonly string id;
        private readonly Type type;

        public MultiLanguageStringData(string id, Type type)
        {
            this.id = id;
            this.type = type;
        }

        public override string ToString()
        {
            return new MultiLanguageString(id, type).ToString();
        }
    }
}
