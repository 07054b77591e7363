/*
 * Runs each supplied validator in list order and throws an InvalidOperationException carrying the
 * message of the first one whose IsValid returns false.
 */
namespace RalraVel.Core
{
    using System;
    using System.Collections.Generic;

    using Autodesk.DesignScript.Runtime;
    using Autodesk.Revit.DB;

    public class InputValidationService
    {
        public void Validate(IList<IInputValidation> inputValidators)
        {
            foreach (var inputValidator in inputValidators)
            {
                // The loop stops at the first failure, so later validators never run, and an empty
                // list passes without error.
                if (!inputValidator.IsValid())
                {
                    throw new InvalidOperationException(inputValidator.ErrorMessage);
                }
            }
        }
    }
}
