/*
 * Wraps a value with a list of rules and a bindable error list. Validate runs every rule against
 * Value, stores the messages of the rules that fail and raises IsValid. Setting Value does not
 * revalidate, so Validate must run after a change for IsValid to reflect it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TelviRa.Base;

namespace TelviRa.Validation
{
    public class ValidatableObject<T> : ExtendedBindableObject, IValidity
    {

        public List<IValidationRule<T>> Validations { get { return this._validations; } }

        private readonly List<IValidationRule<T>> _validations;
        private readonly ObservableCollection<string> _errors;
        private T _value;
        
        private bool _isValid;

        public ObservableCollection<string> Errors
        {
            get { return _errors; }
        }


        public T Value
        {
            get { return _value; }
            set
            {
                _value = value;
                RaisePropertyChanged(() => Value);
            }
        }

        public bool IsValid
        {
            get { return _isValid; }
            set
            {
                _isValid = value;
                // Every assignment empties Errors, whatever the new value; Validate sets the
                // field itself, so the messages it collected stay.
                this._errors.Clear();
                RaisePropertyChanged(() => IsValid);
            }
        }

        public ValidatableObject()
        {
            // A fresh object counts as valid with no errors until Validate runs.
            _isValid = true;
            _errors = new ObservableCollection<string>();
            _validations = new List<IValidationRule<T>>();
        }

        public bool Validate()
        {
            Errors.Clear();

            // Deferred query: the rules are checked in list order as the loop below enumerates it.
            IEnumerable<string> errors = _validations.Where(v => !v.Check(Value)).Select(v => v.ValidationMessage);


            foreach (var err in errors)
            {
                _errors.Add(err);
            }

            // A failing rule with a null message still adds an entry, so it still makes this
            // false.
            _isValid = !Errors.Any();
            RaisePropertyChanged(() => IsValid);
            return IsValid;
        }
    }
}
