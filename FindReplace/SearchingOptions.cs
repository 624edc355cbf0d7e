#region Using

using System;
using System.Collections;

using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Resources;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.Utils;

using Siemens.Welrator.Hmi.Utah.Common.UI.UITypeControl;
using Siemens.Welrator.Hmi.Utah.Common.UI.UITypeEditorInPlace;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.UI;
using Siemens.Welrator.Hmi.Utah.Common.UI.UIImageRepository;
using Siemens.Welrator.Hmi.Utah.Common.UI.Grids;
using Siemens.Welrator.Hmi.Utah.Common.UI.UIPropertyGrid;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Project;
using Siemens.Welrator.Hmi.Utah.CrossReference;
using Siemens.Welrator.Hmi.Utah.Startup;
using Siemens.Welrator.Hmi.Utah.Framework.InterfacesUI;
using Siemens.Welrator.Hmi.Utah.Utils;
using GraphX.InterfacesUI;

#endregion

namespace Siemens.Welrator.Hmi.Utah.FindReplace
{
    /// <summary>
    /// a UITypeControl allow user to select folder in project tree
    /// this is a internal class only used by current snap in.
    /// </summary>
    internal class UITypeControlFolderPicker : UITypeControl, IHmiHelpObjectSupport
	{
		
		#region IHmiHelpObjectSupport member

        /// <summary>
        /// The help key
        /// </summary>
        private const string HELP_KEY = "FINDREPLACE_OBJECTFINDOPTION";

        /// <summary>
        /// The help id
        /// </summary>
        private const string HELP_ID = "folderPathUITypeControl.ToolTipText";

        /// <summary>
        /// Get the help string of IHmiHelpObjectSupport
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ptMouse"></param>
        /// <returns>help string</returns>
        string IHmiHelpObjectSupport.GetHelpString(object sender, Point ptMouse)
        {
            // The tooltip text comes from the ObjectFindOption resources under HELP_ID.
            MultiLanguageString mlStr = new MultiLanguageString(UITypeControlFolderPicker.HELP_ID, typeof(ObjectFindOption));

            if (mlStr != null)
            {
                return mlStr.ToString();
            }

            // An empty string, not null, is returned when no help text is available.
            return "";
        }

        /// <summary>
        /// Get the actual value
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        string IHmiHelpObjectSupport.GetActualValue(object sender, string key)
        {
            // No placeholder values are resolved in the help text.
            return null;
        }

        /// <summary>
        /// Function called to get the default help key
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="ptMouse">Point that should be checked</param>
        /// <returns>help key.</returns>
        string IHmiHelpObjectSupport.GetHelpKey(object sender, Point ptMouse)
        {
            // The same help key is used wherever the mouse is over the control.
            return UITypeControlFolderPicker.HELP_KEY;
        }

        /// <summary>
        /// Get the help object rectangle
        /// </summary>
        /// <param name="sender"></param>
        /// <returns></returns>
        public Rectangle GetHelpObjectRectangle(object sender)
        {
            // The whole client area is the help hot spot.
            return this.ClientRectangle;
        }

        /// <summary>
        /// Get the SupportType
        /// </summary>
        /// <returns></returns>
        HelpSupportType IHmiHelpObjectSupport.GetSupportType()
        {
            // Automatic means help is shown without an explicit request.
            return HelpSupportType.Automatic;
        }

        /// <summary>
        /// Get the IHmiHelpObjectSupport interface
        /// </summary>
        /// <param name="sender"></param>
        /// <returns></returns>
        string IHmiHelpObjectSupport.HelpFile(object sender)
        {
            // No separate help file is named for this control.
            return null;
        }

		#endregion IHmiHelpObjectSupport member
		
		/// <summary>
		/// Re-exposes the base edit text internally, so SearchingOptions can save and restore it
		/// around RefreshContent.
		/// </summary>
		internal String EditControlString 
        {
            set { base.EditControlString = value; }
            get { return base.EditControlString; }
        }
		
        /// <summary>
        /// Constructor
        /// </summary>
        internal UITypeControlFolderPicker()
		{
		}

        /// <summary>
        /// Overwrite the OnLostFocus event.
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnLostFocus(EventArgs e)
        {
            //Check the validity of the path in EditControl
            this.CheckValid();
            // The path is checked before the base handler runs, so validity is already updated
            // when focus-lost listeners see the control.
            base.OnLostFocus(e);
        }

	}

    /// <summary>
    /// Represents all of an object's options for dialog.
    /// </summary>
    public class SearchingOptions : IServiceProvider, IPropertyValid
    {
        /// <summary>
        /// store the property ByRefOptionChecked 
        /// </summary>
        internal bool ByRefOptionChecked;

        /// <summary>
        /// store the property 
        /// </summary>
        internal bool DateOptionChecked;

        /// <summary>
        /// store the property 
        /// </summary>
        internal bool IgnoreDateTo;

        /// <summary>
        /// store the property MatchCaseChecked 
        /// </summary>
        internal bool MatchCaseChecked;

        /// <summary>
        /// store the property 
        /// </summary>
        internal bool RestrictionOptionChecked;

        /// <summary>
        /// store the property StringFilteringChecked
        /// </summary>
        internal bool StringFilteringChecked;

        /// <summary>
        /// store the property usedNotExist
        /// </summary>
        internal bool usedNotExist;

        /// <summary>
        /// store the property WholeWordOnly 
        /// </summary>
        internal bool WholeWordOnly;

        /// <summary>
        /// store the context 
        /// </summary>
        internal IContext context;

        /// <summary>
        /// store the property NumberOfVisibleRowsPerPage 
        /// </summary>
        internal int NumberOfVisibleRowsPerPage;

        /// <summary>
        /// store the property objectCreatedModified
        /// </summary>
        internal ObjectCreateModifiedDate objectCreatedModified;

        /// <summary>
        /// store the property
        /// </summary>
        internal ObjectFindOption objectFindOption;

        /// <summary>
        /// store the property searchOption
        /// </summary>
        internal SearchOption searchOption;

        /// <summary>
        /// Store the name of this snapin's target hmi object
        /// </summary>
        internal string hmiTypeName;

        /// <summary>
        /// store the property notUsedFindInTypeName
        /// </summary>
        internal string notUsedFindInTypeName;

        /// <summary>
        /// store the property usedFindInTypeName
        /// </summary>
        internal string usedFindInTypeName;

        /// <summary>
        /// store the property UseWildcardOptionChecked
        /// </summary>
        internal bool UseWildcardOptionChecked = true;

        /// <summary>
        /// store the property dateFrom
        /// </summary>
        internal DateTime dateFrom = DateTime.UtcNow;

        /// <summary>
        /// store the property dateTo
        /// </summary>
        internal DateTime dateTo = DateTime.UtcNow;

        /// <summary>
        /// Defines folder, in which the serach will be performed (if UseWildcardOption parameter 
        /// is true)
        /// </summary>
        internal HmiObjectHandle folderHandle = HmiObjectHandle.Empty;

        /// <summary>
        /// store the property namePattern
        /// </summary>
        internal String namePattern = "";

        /// <summary>
        /// store the property notUsedExist
        /// </summary>
        internal bool notUsedExist = true;

        /// <summary>
        /// store the property usedExist
        /// </summary>
        internal bool usedExist = true;

        /// <summary>
        /// Name of the folder, where the search will be performed
        /// </summary>
        [Description("Folder")]
        [TypeConverter(typeof(HmiFolderHandleTypeConverter))]
        [Editor(typeof(UIObjectPickerEditor), typeof(UITypeEditor))]
        [ApplicableTypes("", ObjectPickerTypes.Object)]
        public HmiObjectHandle FolderHandle
        {
            get
            {
                return this.folderHandle;
            }
            set
            {
                this.folderHandle = value;

                // objectFindOption is null until the options are bound to the dialog. Until then
                // the setter only stores the handle and refreshes nothing.
                if (this.objectFindOption != null)
                {
                    if (value != HmiObjectHandle.Empty)
                    {
                        this.objectFindOption.folderPathUITypeControl.RefreshContent();
                    }
                    else
                    {
                        //keep the editControlString for deferent Edit.Reset()
                        string lastString = this.objectFindOption.folderPathUITypeControl.EditControlString;
                        // RefreshContent rewrites the edit text from the now empty handle. The
                        // typed text is saved first and put back afterwards, so a path that did
                        // not resolve stays visible and DoIsValid can still reject it.
                        this.objectFindOption.folderPathUITypeControl.RefreshContent();
                        this.objectFindOption.folderPathUITypeControl.EditControlString = lastString;
                    }
                }
            }
        }

        /// <summary>
        /// Get folder as IHmiObject
        /// </summary>
        /// <param name="context"></param>
        /// <returns>folder as IHmiObject</returns>
        public IHmiObject GetFolder(IContext context)
        {
            // An empty handle returns null without any project lookup, and callers treat null as
            // "no folder restriction".
            if (folderHandle == HmiObjectHandle.Empty)
            {
                return null;
            }
            else
            {
                return (folderHandle.GetHmiObject(context));
            }
        }

        #region IServiceProvider Members

        /// <summary>
        /// Gets the service object of the specified type.
        /// </summary>
        /// <param name="serviceType">An object that specifies the type of service object to get.</param>
        /// <returns>A service object of type <paramref name="serviceType"/>,
        ///     or null if there is no service object of type <paramref name="serviceType"/>.</returns>
        object IServiceProvider.GetService(Type serviceType)
        {
            if (serviceType == typeof(IHmiObject))
            {
                // The object picker requests IHmiObject to find its root, and it is given the
                // whole project of the stored context.
                return this.context.Project;
            }

            // No other services are offered.
            return null;
        }

        #endregion IServiceProvider Members

        #region IPropertyValid Members

        #region Private Method

        /// <summary>
        /// Check whether all of a folder is validated.
        /// </summary>
        /// <param name="valueToValidate">searchPattern</param>
        /// <returns>True or false</returns>
        private bool CheckFolderAndType(object valueToValidate)
        {
            if (valueToValidate is HmiObjectHandle)
            {
                HmiObjectHandle handle = ((HmiObjectHandle)valueToValidate);

                // An empty handle counts as "search everything" only while the edit box is empty
                // too. If the box holds text that did not convert to a handle, control falls
                // through to the final false.
                if (handle == HmiObjectHandle.Empty)
                {//in this case, search everything.
                    if (objectFindOption.folderPathUITypeControl.EditControlString == null ||
                            objectFindOption.folderPathUITypeControl.EditControlString.Length == 0)
                    {
                        // Both the handle and the text are empty, so the search covers the whole
                        // project.
                        return true;
                    }
                }
                else
                {
                    // Index 0 of the type combo accepts any folder, so the folder-versus-type
                    // check is skipped.
                    if (this.objectFindOption.comboBoxHmiType.SelectedIndex == 0)
                    {
                        return true;
                    }
                    
                    IHmiFolder checkFolder = handle.GetHmiObject(this.objectFindOption.objectFindView.context) as IHmiFolder;

                    if (checkFolder != null)
                    {
                        // The root folder holds every type, so it is accepted without collecting
                        // types.
                        if (checkFolder.IsRoot)
                        {
                            return true;
                        }

                        //get valid types under this folder
                        ArrayList list = new ArrayList();
                        this.GetValidTypesUnderFolder(checkFolder, list);
                        // The combo shows display names, and NameToTypeNameHash maps them to full
                        // type names. A name missing from the table gives null, which skips both
                        // checks and ends in false.
                        string typeName = (string)objectFindOption.NameToTypeNameHash[objectFindOption.comboBoxHmiType.SelectedItem];

                        //use loose method to validate the valid type
                        if (typeName != null && typeName.Length > 0)
                        {
                            //find exactly match 
                            if (list.Contains(typeName))
                            {
                                // Exact match: a folder under the selection can hold this type.
                                return true;
                            }

                            //use loose method to find 
                            {
                                // Loose match: object types that live inside a container are
                                // checked against the container type. For example, a Curve or
                                // TableColumn is accepted in a folder that holds screens, and a
                                // RecipeEntry in a folder that holds recipes.
                                string nearType = typeName;

                                if (typeName == TypeResolver.StructureEntry.FullName)
                                {//structure entry --> structure
                                    nearType = TypeResolver.Structure.FullName;
                                }

                                if (typeName == TypeResolver.RecipeEntry.FullName)
                                {//recipe entry --> recipe
                                    nearType = TypeResolver.Recipe.FullName;
                                }

                                if ((typeName == TypeResolver.ScreenItem.FullName) ||
                                    (typeName == TypeResolver.Curve.FullName) ||
                                    (typeName == TypeResolver.XYCurve.FullName) ||
                                    (typeName == TypeResolver.YValueAxis.FullName) ||
                                    (typeName == TypeResolver.TableColumn.FullName))
                                {//all of the child of screen --> screen
                                    // All screen children listed here map to Screen.
                                    nearType = TypeResolver.Screen.FullName;
                                }

                                //loose serach nearType
                                if (!String.IsNullOrEmpty(nearType))
                                {
                                    // An empty type list is also accepted, because objects whose
                                    // SourceHmiTypeFullName is empty leave no type to compare
                                    // against.
                                    if (list.Contains(nearType) || list.Count == 0)
                                    {//all the user defined object's SourceHmiTypeFullName as string.empty
                                        return true;
                                    }
                                }

                            }
                        }
                    }
                }
            }

            // Anything else is invalid: a value that is not an HmiObjectHandle, a handle that does
            // not resolve to a folder, or a type found neither exactly nor loosely under the
            // folder.
            return false;
        }

        /// <summary>
        /// Whether validate or not.
        /// </summary>
        /// <returns>True or false</returns>
        private bool DoIsValid()
        {
            if (objectFindOption.folderPathUITypeControl.EditControlString != null &&
                        objectFindOption.folderPathUITypeControl.EditControlString.Length != 0)
            {
                // Validation works on the text currently in the edit box, converted back through
                // the control's own type converter, rather than on the stored folderHandle. This
                // way a path that was typed but not yet applied is checked as well.
                HmiObjectHandle handle = (HmiObjectHandle)objectFindOption.folderPathUITypeControl.UITypeAdapter.TypeConverter.ConvertFromString(objectFindOption.folderPathUITypeControl.UITypeAdapter, objectFindOption.folderPathUITypeControl.EditControlString);

                return DoIsValid(handle);
            }

            // Empty edit text means no folder restriction, which is always valid.
            return true;
        }

        /// <summary>
        /// Whether validate the given searchPattern or not.
        /// </summary>
        /// <param name="valueToValidate">The searchPattern need to be checked.</param>
        /// <returns>True or false</returns>
        private bool DoIsValid(object valueToValidate)
        {
            return CheckFolderAndType(valueToValidate);
        }

        /// <summary>
        /// Check if the whole searchPattern is validate or not.
        /// </summary>
        /// <param name="invalidReason">The MultiLanguageStringData instance represent the reason of 
        /// this invalidate views</param>
        /// <returns>True or false</returns>
        private bool DoIsValid(out MultiLanguageStringData invalidReason)
        {
            invalidReason = null;

            if (objectFindOption.folderPathUITypeControl.EditControlString != null &&
                        objectFindOption.folderPathUITypeControl.EditControlString.Length != 0)
            {
                // Same conversion as the parameterless overload, here also reporting the reason.
                HmiObjectHandle handle = (HmiObjectHandle)objectFindOption.folderPathUITypeControl.UITypeAdapter.TypeConverter.ConvertFromString(objectFindOption.folderPathUITypeControl.UITypeAdapter, objectFindOption.folderPathUITypeControl.EditControlString);

                return DoIsValid(handle, out invalidReason);
            }

            // No folder text, so nothing to reject and invalidReason stays null.
            return true;
        }

        /// <summary>
        /// Check whether the given searchPattern is validate or not.
        /// </summary>
        /// <param name="valueToValidate">The searchPattern to check.</param>
        /// <param name="invalidReason">The MultiLanguageStringData instance represent the reason of 
        /// this invalidate views</param>
        /// <returns>True or false</returns>
        private bool DoIsValid(object valueToValidate, out MultiLanguageStringData invalidReason)
        {
            invalidReason = null;

            if (CheckFolderAndType(valueToValidate))
            {
                return true;
            }

            // Every failure reports the single "folderNotFound" resource, whatever the cause
            // inside CheckFolderAndType.
            invalidReason = new MultiLanguageStringData(INVALID_RESID, typeof(ObjectFindOption));
            return false;
        }

        /// <summary>
        /// Gets the valid types under folder
        /// </summary>
        /// <param name="folder">The folder which contains all objects need to display.</param>
        /// <param name="listOfTypes">list of valid types (corresponding to all objects contain in the 
        /// folder)</param>
        /// <returns>void</returns>
        private void GetValidTypesUnderFolder(IHmiFolder folder, ArrayList listOfTypes)
        {
            // A null folder adds nothing and leaves the list as it is.
            if (folder == null)
            {
                return;
            }

            // The valid types are asked for by folder handle from the context's INameService.
            System.Collections.IEnumerator typeEnumerator = (
                this.context.GetService(typeof(INameService)) as INameService)
                    .GetValidHmiTypes(folder.Handle);

            if (typeEnumerator == null)
            {
                return;
            }

            // The enumerator comes from the name service and may already have been walked, so it
            // is reset before reading.
            typeEnumerator.Reset();

            //firstly, add the folder's type name for the valid types.
            while (typeEnumerator.MoveNext())
            {
                Type curValue = typeEnumerator.Current as Type;

                if (!listOfTypes.Contains(curValue.FullName))
                {
                    listOfTypes.Add(folder.SourceHmiTypeFullName);
                }
            }
            //use SourceHmiTypeFullName instead of the Type.FullName
            //cause for some type (custom type) that the SourceHmiTypeFullName is string.Empty;

            //secondly, recursive going on subfolders
            // iterating on all subfolder
            IHmiObjectCollection listOfSubFolder = folder.GetSubHmiObjects(TypeResolver.Folder);
            // Subfolders are walked depth-first. Each subfolder's source type name is added once,
            // and then its own valid types and subfolders are added through recursion into the
            // same list.
            if (listOfSubFolder != null)
            {
                foreach (IHmiFolder eachSubFolder in listOfSubFolder)
                {
                    // The list is shared across the whole recursion, so this check keeps each type
                    // name from being added twice.
                    if (!listOfTypes.Contains(eachSubFolder.SourceHmiTypeFullName))
                    {
                        listOfTypes.Add(eachSubFolder.SourceHmiTypeFullName);
                    }

                    GetValidTypesUnderFolder(eachSubFolder, listOfTypes);
                }

                // The subfolder collection is disposed only after the whole foreach, and only when
                // it is non-null.
                listOfSubFolder.Dispose();
            }
        }
        #endregion Private Method


        /// <summary>
        /// Indicates whether the property value is valid.
        /// </summary>
        /// <param name="propertyName">The property name of this IPropertyValid implementation.</param>
        /// <returns>True or false</returns>
        bool IPropertyValid.IsValid(string propertyName)
        {
            // Validates the folder text currently in the picker; propertyName is not used.
            return DoIsValid();
        }

        /// <summary>
        /// Indicates whether the property value is valid.
        /// </summary>
        /// <param name="propertyName">The property name of this IPropertyValid implementation.</param>
        /// <param name="invalidReason">The MultiLanguageStringData instance represent the reason of 
        /// this invalidate views</param>
        /// <returns>True or false</returns>
        bool IPropertyValid.IsValid(string propertyName, out MultiLanguageStringData invalidReason)
        {
            // The out parameter is assigned first, as the language requires before the call
            // returns.
            invalidReason = null;

            return DoIsValid(out invalidReason);
        }


        /// <summary>
        /// Indicates whether the valueToValidate is valid for the property propertyName.
        /// </summary>
        /// <param name="propertyName">The property name of this IPropertyValid implementation.</param>
        /// <param name="valueToValidate">The value to validate for the property propertyName (this value does 
        /// not have been applied yet).</param>
        /// <returns>True or false</returns>
        bool IPropertyValid.IsValid(string propertyName, object valueToValidate)
        {

            // Validates a value that has not been applied yet, so the handle is checked directly
            // and not the edit text.
            return DoIsValid(valueToValidate);
        }

        /// <summary>
        /// Indicates whether the valueToValidate is valid for the property propertyName.
        /// </summary>
        /// <param name="propertyName">The property name of this IPropertyValid implementation.</param>
        /// <param name="valueToValidate">The value to validate for the property propertyName (this value does 
        /// not have been applied yet).</param>
        /// <param name="invalidReason">The MultiLanguageStringData instance represent the reason of 
        /// this invalidate views</param>
        /// <returns>True or false</returns>

        bool IPropertyValid.IsValid(string propertyName, object valueToValidate, out MultiLanguageStringData invalidReason)
        {
            invalidReason = null;
            return DoIsValid(valueToValidate, out invalidReason);
        }

        /// <summary>
        /// Indicates whether the valueToValidate is valid for the property propertyName.
        /// </summary>
        /// <param name="propertyName">The property name of this IPropertyValid implementation.</param>
        /// <param name="valueToValidate">The value to validate for the property propertyName (this value does 
        /// not have been applied yet).</param> 
        /// <param name="invalidReason">The reason why the value is not valid for this property.</param>
        /// <param name="reason">The validate reason.</param>
        /// <returns>True or false</returns>
        bool IPropertyValid.IsValid(string propertyName, object valueToValidate, out MultiLanguageStringData invalidReason, ValidationScenario reason)
        {
            invalidReason = null;
            // The scenario argument does not change the outcome. The result is the same as the
            // overload without a scenario.
            return DoIsValid(valueToValidate, out invalidReason, reason);
        }

        /// <summary>
        /// Check the valueToValidate whether is valid for the property propertyName with special scenario.
        /// </summary>
        /// <param name="valueToValidate">The value to validate with.</param>
        /// <param name="invalidReason">The invalidate reason string.</param>
        /// <param name="reason">The special validate reason.</param>
        /// <returns>True or false</returns>
        private bool DoIsValid(object valueToValidate, out MultiLanguageStringData invalidReason, ValidationScenario reason)
        {
            invalidReason = null;
            if (CheckFolderAndType(valueToValidate))
            {
                return true;
            }

            // Same failure reason as the overload without a scenario.
            invalidReason = new MultiLanguageStringData(INVALID_RESID, typeof(ObjectFindOption));
            return false;
        }

        /// <summary>
        /// Return the user input constraints.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <returns>The IUserInputConstraints.</returns>
        IUserInputConstraints IPropertyValid.GetUserInputConstraints(string propertyName)
        {
            // No input constraints are given for any property.
            return null;
        }

        #endregion
        private const String INVALID_RESID = "folderNotFound";
    }
}
