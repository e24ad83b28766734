/*
 * Records the generated C headers and sources as artifact descriptors of the Rte implementation.
 * Extract adds one code descriptor named 'GeneratedFiles' per call, then walks every file of every
 * component in the code view. It skips SWC template files and any file that is neither header nor
 * source, and for the rest adds a descriptor with category, file name, domain 'Rte' and a path.
 * The path is the current directory joined with the file's name and then passed through the
 * working-directory manager together with the project's directory and name.
 */
using System;
using System.Collections.Generic;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView;
using torneTec.SystemDesk.DomainModel.AUTOSAR.SWComponentTemplate.SwcImplementation;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Implementation;
using torneTec.SystemDesk.DomainModel.AUTOSAR.GenericStructure.GeneralTemplateClasses;
using System.IO;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView.Variables;
using System.Xml.Serialization;
using System.Xml;
using torneTec.SystemDesk.DomainModel.AUTOSAR.CommonStructure.Collections;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.CodeView.DataDictionary;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.Extensions;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.Swc;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.Service;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.Sws;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.Runnables;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.Data;
using torneTec.Common.RTECodeGeneratorBase;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.RteView.Accessor;
using torneTec.Common.RTECodeGeneratorBase.ExportedTypes.Configuration;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.DialogServices;
using torneTec.SystemDesk.Core.FileSetPresentation;
using torneTec.SystemDesk.Core.WorkingDirectory;
using torneTec.SystemDesk.DomainModel.EntityFoundation.Core;

namespace torneTec.SystemDesk.Components.RteGenerationController.Internal.RteInfo
{
  /// <summary>
  /// This class is responsible for writing the information collected during code generation
  /// back into the Rte implementation code.
  /// </summary>
  class RteInfoExportFiles
  {
    /// <summary>
    /// Relies on the caller clearing CodeDescriptors beforehand, as Export does, because a new
    /// descriptor is added here every time.
    /// </summary>
    internal void Extract(CodeView codeView, ISwcImplementation implementaion)
    {
      // To always reference the *.h- and *.c-files with an absolute path
       string directory = Directory.GetCurrentDirectory();

      ICode code = implementaion.CodeDescriptors.AddNew(false);
      code.ShortName.Set("GeneratedFiles");

      foreach (KeyValuePair<string, Dictionary<string, XmlDocument>> component in codeView.Codefiles)
      {
        foreach (string file in component.Value.Keys)
        {
          if (RteInfoUtil.IsSwcTemplateFile(file))
            continue;

          string category = null;
          // The header ending is checked first. A file with any other ending is skipped without a
          // descriptor.
          if (file.EndsWith(RteInfoConstants.C_HEADER_FILE_ENDING))
          {
            category = RteInfoConstants.CATEGORY_HEADER;
          }
          else if (file.EndsWith(RteInfoConstants.C_CODE_FILE_ENDING))
          {
            category = RteInfoConstants.CATEGORY_SOURCE;
          }
          else
          {
            continue;
          }

          IAutosarEngineeringObject artifactDescriptor = code.ArtifactDescriptors.AddNew(false);
          artifactDescriptor.Category.Set(category);
          artifactDescriptor.ShortLabel.Set(Path.GetFileName(file));

          artifactDescriptor.Domain.Set("Rte");

          var projectDirectory = Path.GetDirectoryName(implementaion.GetProject().File.Value);
          var projectName = implementaion.GetProject().Name.Value;
          // Joined with a backslash; for example, 'C:\Work' and 'Rte\Rte.h' give
          // 'C:\Work\Rte\Rte.h'. The current directory is read once, before the loop.
          string usedFileLocation = directory + "\\" + file;

          // The manager receives the absolute path plus the project file's directory and the
          // project name, and its result is the URI stored below.
          var formattedFilePath = ServiceProvider.TryGetService<IWorkingDirectoryManager>().ReplaceProjectDirWorkingDirectoryValueByProjectDirWorkingDirectory(usedFileLocation, projectDirectory, projectName);

          artifactDescriptor.EngineeringObjectFileUris.Add(formattedFilePath);
        }
      }
    }
  }
}
