/*
 * Drives a multi-select tree dialog for choosing AUTOSAR packages from the active project. The
 * tree is built from the packages collected under the project's AUTOSAR root. Just before the
 * dialog opens, every package whose AUTOSAR path appears in the list passed to the constructor is
 * marked selected. Preselection only sets selections and never clears any.
 */
using torneTec.SystemDesk.BSWPluginBase.ModuleInterfaces;
using torneTec.SystemDesk.DomainDialogs.EntityFoundation.Dialogs.SelectionDialog;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;
using torneTec.SystemDesk.GuiFoundation.Controls.FilteredTreeControl;
using torneTec.SystemDesk.GuiFoundation.Controls.FilteredTreeControl.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.SystemDesk.Components.RteGenerationController.Dialogs.RteConfiguration
{
    /// <summary>
    /// Selection dialog to select the Data Type Packages.
    /// </summary>
    public class RteDataTypePackageSelectionViewModel : CustomSelectionViewModel
    {
        /// <summary>
        /// AUTOSAR path names to mark as selected. The list may be null or empty, in which case
        /// nothing is preselected.
        /// </summary>
        private List<String> preselectedElementList;

        /// <summary>
        /// Constructor of <see cref="RteDataTypePackageSelectionViewModel"/>
        /// </summary>
        public RteDataTypePackageSelectionViewModel(List<String> preselectedElementList)
        {
            this.FilteredTreeViewModel.SelectionMode = SelectionMode.Multi;
            this.FilteredTreeViewModel.AllowCascadingNodeSelection = false;
            this.ShowPropertyView = false;
            this.preselectedElementList = preselectedElementList;
        }

        /// <summary>
        /// Creates the tree elements.
        /// </summary>
        /// <param name="owner">The elements with IARPackages as children.</param>
        protected override void CreateTree(IBaseElement owner)
        {
            // The owner argument is not used. Packages are collected from the active project's
            // AUTOSAR root, so ProjectManager must have an active project when the tree is built.
            var packages = RteConfigurationViewModel.ProjectManager.ActiveProject.RootAUTOSAR.Value.GetTypeFromSubtree<IARPackage>(200);
            FilteredTreeViewModel.CreateTreeByOwner(packages.OfType<IBaseElement>().ToList());
        }

        /// <inheritdoc />
        public override void BeforeOpeningDialog()
        {
            // Skipped for a null or empty list, so the tree keeps its default selection.
            if (preselectedElementList != null && preselectedElementList.Any())
            {
                PreselectPackages(this.FilteredTreeViewModel.Elements, preselectedElementList);
            }
        }

        /// <summary>
        /// Goes through the tree to search elements that are in the preselectedElementList. When one is found IsSelect is set.
        /// </summary>
        private void PreselectPackages(IEnumerable<ITreeElementViewModel> branch, IEnumerable<string> preselectedElements)
        {
            // The sequence is turned into a list once here, and that list is handed down to each
            // recursive call.
            var preselected = preselectedElements.ToList();
            foreach (var treeElement in branch)
            {
                // Children are visited before the checks below, so packages nested under
                // non-package or unmatched nodes are still found.
                PreselectPackages(treeElement.Children, preselected);

                if (!(treeElement is ReferrableTreeElementViewModel referrableElement)) continue;
                var element = referrableElement.Element;
                if (!(element is IARPackage)) continue;
                // Matching is exact, case-sensitive string equality on the full AUTOSAR path.
                if (!preselected.Contains(element.AUTOSARPathName)) continue;

                referrableElement.IsSelected = true;
            }
        }
    }
}
