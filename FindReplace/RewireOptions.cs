/*
 * Holds the match flags and the target folder for a rewire, and checks that folder for the
 * property grid. Each IPropertyValid overload leads to a DoIsValid variant. That variant either
 * converts the folder path typed into rewireOption's folderPathUITypeControl or takes the given
 * value, then hands it to CheckFolderAndType. A folder passes when it is empty and the edit text
 * is empty too, when it resolves to the root folder, or when the Tag type name is among the types
 * gathered recursively under it. The rewireOption and context fields are set from outside and must
 * be assigned before validation runs, since both are dereferenced there.
 */
using System;
using System.Collections;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;

using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Base.Manager;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Common.UI;
using Siemens.Welrator.Hmi.Utah.Common.UI.UITypeControl;
using Siemens.Welrator.Hmi.Utah.Common.UI.UITypeEditorInPlace;
using Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Dialog;
using Siemens.Welrator.Hmi.Utah.CrossReference;
using Siemens.Welrator.Hmi.Utah.Project;

namespace Siemens.Welrator.Hmi.Utah.FindReplace
{
    public class RewireOptions: IServiceProvider, IPropertyValid
    {
        bool IPropertyValid.IsValid(string propertyName)
        {
            // With no value given, validation reads the folder path from the edit control text
            // rather than from folderHandle.
            return DoIsValid();
        }
        bool IPropertyValid.IsValid(string propertyName, out MultiLanguageStringData invalidReason)
        {
            invalidReason = null;
            return DoIsValid(out invalidReason);
        }
        bool IPropertyValid.IsValid(string propertyName, object valueToValidate)
        {
            return DoIsValid(valueToValidate);
        }
        bool IPropertyValid.IsValid(string propertyName, object valueToValidate, out MultiLanguageStringData invalidReason)
        {
            invalidReason = null;
            return DoIsValid(valueToValidate, out invalidReason);
        }
        bool IPropertyValid.IsValid(string propertyName, object valueToValidate, out MultiLanguageStringData invalidReason, ValidationScenario reason)
        {
            invalidReason = null;
            return DoIsValid(valueToValidate, out invalidReason, reason);
        }

        IUserInputConstraints IPropertyValid.GetUserInputConstraints(string propertyName)
        {
            // Returning null offers no input constraints for any property.
            return null;
        }

        internal bool matchCase;
        internal bool wholeWordOnly;
        internal bool keepChanges;
        /// <summary>
        /// Wildcard matching is on by default for the parameterless constructor; the other
        /// constructor overwrites it.
        /// </summary>
        internal bool useWildcard = true;
        /// <summary>
        /// The options panel whose folder path control the FolderHandle setter refreshes and
        /// validation reads; while it is null the setter only stores the handle.
        /// </summary>
        internal RewireOption rewireOption;
        /// <summary>
        /// Used to resolve handles, to answer GetService and to reach the name service during the
        /// folder walk.
        /// </summary>
        internal IContext context;
        internal HmiObjectHandle folderHandle = HmiObjectHandle.Empty;
        /// <summary>
        /// Resource id of the message attached to every failed check, looked up against the
        /// ObjectFindOption type.
        /// </summary>
        private string invalidResID = "folderNotFound";
        
        /// <summary>
        /// Copies the flags and the handle; rewireOption and context stay null and must be assigned
        /// afterwards.
        /// </summary>
        public RewireOptions(bool matchCase,
            bool wholeWordOnly,
            bool keepChanges,
            bool useWildcard,
            bool selectFolder,
            HmiObjectHandle handle)
        {
            this.matchCase = matchCase;
            this.wholeWordOnly = wholeWordOnly;
            this.keepChanges = keepChanges;
            this.useWildcard = useWildcard;
            this.folderHandle = handle;
        }

        public RewireOptions()
        {
        }

        [Description("Folder")]
        [TypeConverter(typeof(HmiFolderHandleTypeConverter))]
        [Editor(typeof(UIObjectPickerEditor), typeof(UITypeEditor))]
        [ApplicableTypes("", ObjectPickerTypes.Any)]
        public HmiObjectHandle FolderHandle
        {
            get
            {
                return folderHandle;
            }
            set
            {
                folderHandle = value;
                if (rewireOption != null)
                {
                    if (value != HmiObjectHandle.Empty)
                    {
                        // A folder was chosen, so the control is refreshed to show it.
                        rewireOption.folderPathUITypeControl.RefreshContent();
                    }
                    else
                    {
                        string lastString = rewireOption.folderPathUITypeControl.EditControlString;
                        rewireOption.folderPathUITypeControl.RefreshContent();
                        rewireOption.folderPathUITypeControl.EditControlString = lastString;
                    }
                }
            }
        }
                
        public IHmiObject GetFolder(IContext context)
        {
            // The empty handle is not resolved, so callers get null when no folder was picked.
            if (this.folderHandle == HmiObjectHandle.Empty)
            {
                return null;
            }
            return this.folderHandle.GetHmiObject(context);
        }

        object IServiceProvider.GetService (Type serviceType) 
        {
            // Only IHmiObject requests are answered, with the project from context; any other type
            // gets null.
            if (serviceType == typeof(IHmiObject))
            {
                return context.Project;
            }
            return null;
		}

        /// <summary>
        /// Three cases pass: an empty handle with empty edit text, a root folder, and a folder
        /// whose subtree can hold Tag objects. For example, text that the converter turns into the
        /// empty handle still leaves the edit text non-empty, so the check fails and the message
        /// shows.
        /// </summary>
        bool CheckFolderAndType(object valueToValidate)
        {
            // Any value that is not a handle, null included, fails.
            if (!(valueToValidate is HmiObjectHandle))
            {
                return false;
            }
            HmiObjectHandle handle = (HmiObjectHandle)valueToValidate;
            if (handle == HmiObjectHandle.Empty)
            {
                if (rewireOption.folderPathUITypeControl.EditControlString == null ||
                    rewireOption.folderPathUITypeControl.EditControlString.Length == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            // A handle that resolves to nothing, or to an object that is not a folder, falls
            // through to false.
            IHmiFolder folder = handle.GetHmiObject(context) as IHmiFolder;
            if (folder != null)
            {
                if (folder.IsRoot)
                {
                    return true;
                }
                // Types are collected as full-name strings so they can be compared with the Tag
                // type's full name.
                ArrayList valid = new ArrayList();
                GetValidTypesUnderFolder(folder, valid);

                if (valid.Contains(TypeResolver.Tag.FullName))
                {
                    return true;
                }
            }
            return false;
        }

        bool DoIsValid()
        {
            // Converts the current edit text to a handle through the control's type converter and
            // checks it; with no text entered the result is valid.
            if (rewireOption.folderPathUITypeControl.EditControlString != null &&
                rewireOption.folderPathUITypeControl.EditControlString.Length != 0)
            {
                HmiObjectHandle handle = (HmiObjectHandle)rewireOption.folderPathUITypeControl.UITypeAdapter.TypeConverter.ConvertFromString(rewireOption.folderPathUITypeControl.UITypeAdapter,
                    rewireOption.folderPathUITypeControl.EditControlString);
                return DoIsValid(handle);
            }
            return true;
        }

        bool DoIsValid(object valueToValidate)
        {
            return CheckFolderAndType(valueToValidate);
        }

        bool DoIsValid(object valueToValidate, out MultiLanguageStringData invalidReason)
        {
            invalidReason = null;
            if (CheckFolderAndType(valueToValidate))
            {
                return true;
            }
            // Every failed check carries the same message, whatever part of the check failed.
            invalidReason = new MultiLanguageStringData(invalidResID, typeof(ObjectFindOption));
            return false;
        }

        bool DoIsValid(out MultiLanguageStringData invalidReason)
        {
            invalidReason = null;
            // Same flow as the parameterless form, but it also returns the reason from the handle
            // check.
            if (rewireOption.folderPathUITypeControl.EditControlString != null &&
                rewireOption.folderPathUITypeControl.EditControlString.Length != 0)
            {
                HmiObjectHandle handle = (HmiObjectHandle)rewireOption.folderPathUITypeControl.UITypeAdapter.TypeConverter.ConvertFromString(rewireOption.folderPathUITypeControl.UITypeAdapter,
                    rewireOption.folderPathUITypeControl.EditControlString);
                return DoIsValid(handle, out invalidReason);
            }
            return true;
        }

        bool DoIsValid(object valueToValidate, out MultiLanguageStringData invalidReason, ValidationScenario reason)
        {
            invalidReason = null;
            if (CheckFolderAndType(valueToValidate))
            {
                return true;
            }
            invalidReason = new MultiLanguageStringData(invalidResID, typeof(ObjectFindOption));
            return false;
        }

        /// <summary>
        /// Adds the full name of each type the name service allows directly in the folder, plus
        /// each subfolder's source type name, then recurses into every subfolder. Names already
        /// present are skipped, so each appears once. Recursion depth follows the folder nesting.
        /// </summary>
        private void GetValidTypesUnderFolder(IHmiFolder folder, System.Collections.ArrayList listOfTypes)
        {
            if (folder == null)
            {
                return;
            }

            // Requires context to provide an INameService.
            IEnumerator types = (this.context.GetService(typeof(INameService)) as INameService).GetValidHmiTypes(folder.Handle);
            if (types == null)
            {
                return;
            }

            // Reset rewinds the enumerator so the walk starts at the first type.
            types.Reset();
            while (types.MoveNext())
            {
                Type typ = types.Current as Type;
                if (typ != null && !listOfTypes.Contains(typ.FullName))
                {
                    listOfTypes.Add(typ.FullName);
                }
            }

            IHmiObjectCollection foldersCol = folder.GetSubHmiObjects(TypeResolver.Folder);
            if (foldersCol != null)
            {
                foreach (IHmiFolder fold in foldersCol)
                {
                    if (!listOfTypes.Contains(fold.SourceHmiTypeFullName))
                    {
                        listOfTypes.Add(fold.SourceHmiTypeFullName);
                    }
                    this.GetValidTypesUnderFolder(fold, listOfTypes);
                }
                foldersCol.Dispose();
            }
        }

    }
}
