/*
 * Runs inside a separate domain and turns a settings DTO into a live settings object. It loads
 * each library from a per-setting folder under a Temp folder beside the executing assembly, and
 * finds a helper type in the main library. That helper gives the settings class name, and the
 * DTO's setting is deserialized into that class. InstantiateAndShowObject edits the object in a
 * property-grid form and serializes it back on OK. GetServiceAddress reads its properties for
 * service address attributes. The static members run on the calling side: RefreshDTO fetches the
 * latest settings and library bytes from the settings service and writes the files
 * InstantiateObject later loads, so it has to run before the instance calls. SaveSetting sends an
 * edited setting back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ZENMETRA.Common;
using ZENMETRA.Common.Utils.Diagnostics.Tracing;
using ZENMETRA.Common.Utils.Extensions;
using ZENMETRA.Services.Settings.ControlPanel.DTOs;
using ZENMETRA.Services.Settings.ControlPanel.Resources;
using ZENMETRA.Services.Settings.ControlPanel.Wrappers;
using ZENMETRA.Services.Settings.Contracts.Client;
using ZENMETRA.Services.Settings.Contracts.Constants;
using ZENMETRA.Services.Settings.Contracts.Proxies;
using ZENMETRA.Services.Settings.Contracts.ServiceHost;
using ZENMETRA.Services.Settings.Shared;
using ZENMETRA.Platform.Services.Client.Base;

namespace ZENMETRA.Services.Settings.ControlPanel.Managers
{
    /// <summary>
    /// Derives from MarshalByRefObject so that calls made through a proxy execute in the domain
    /// that created the instance.
    /// </summary>
    public class SettingsClassProxy : MarshalByRefObject
    {
        /// <summary>
        /// Full path of the main settings library; InstantiateObject sets it, and it stays null
        /// until then.
        /// </summary>
        private String dllFileName;

        public String DllFileName
        {
            get { return dllFileName; }
        }

        /// <summary>
        /// One form per proxy, created in the proxy's domain when the proxy is constructed.
        /// </summary>
        private AppSettingsForm frm = new AppSettingsForm();

        public SettingsClassProxy()
        {
        }

        public ZENMETRA.Services.Settings.Contracts.ServiceHost.SettingsDTO InstantiateAndShowObject(ZENMETRA.Services.Settings.Contracts.ServiceHost.SettingsDTO dto, out bool settingsChanged)
        {
            // A load failure comes back as an Exception carrying only the original message.
            return this.Internal_InstantiateAndShowObject(dto, out settingsChanged);
        }

        public List<ServiceInfoDTOBase> GetServiceAddress(ZENMETRA.Services.Settings.Contracts.ServiceHost.SettingsDTO dto)
        {
            return this.Internal_GetServiceAddress(dto);
        }

        /// <summary>
        /// Builds the per-setting folder name by filling the template with the application id and
        /// the trimmed version.
        /// </summary>
        internal static string GetDtoSpecificString(ZENMETRA.Services.Settings.Contracts.ServiceHost.SettingsDTO dto)
        {
            return string.Format(Constants.StringConstants.SettingFolderTemplate, dto.AppId.Value.ToString(), dto.Version.Trim());
        }

        private ZENMETRA.Services.Settings.Contracts.ServiceHost.SettingsDTO Internal_InstantiateAndShowObject(ZENMETRA.Services.Settings.Contracts.ServiceHost.SettingsDTO dto, out bool settingsChanged)
        {
            // Stays false unless the user confirms the dialog with OK.
            settingsChanged = false;
            var errorMessage = default(String);

            frm.Text = dto.DisplayName;
            frm.SetIcon(dto.Icon);

            // The object is loaded through the form's background worker with an in-progress
            // caption; any load error is written to errorMessage by the lambda and checked after
            // this call.
            frm.CreateBackgroundWorker<Boolean>(() =>
            {
                frm.PropertyGridObject = this.InstantiateObject(dto, out errorMessage);
                return true;
            }, (response) => { }, Translator.Translate(ContentEnum.InProgress));
            
            if (errorMessage.Assigned())
            {
                throw new Exception(errorMessage);
            }

            // Only OK re-serializes the edited object with the public key; any other result
            // returns the DTO unchanged with settingsChanged false.
            if (frm.ShowDialog() == DialogResult.OK)
            {
                dto.Setting = SettingsProxyHelper.SerializeSettings(frm.PropertyGridObject, StringConstants.PublicKey);
                settingsChanged = true;
            }

            return dto;
        }

        /// <summary>
        /// Loads the settings object without showing the form and turns a load failure into an
        /// exception before its properties are read.
        /// </summary>
        private List<ServiceInfoDTOBase> Internal_GetServiceAddress(ZENMETRA.Services.Settings.Contracts.ServiceHost.SettingsDTO dto)
        {
            var errorMessage = default(String);
            var settingsObject = this.InstantiateObject(dto, out errorMessage);
            if (errorMessage.Assigned())
            {
                throw new Exception(errorMessage);
            }
            return this.GetServiceAddressFromSettingsObject(settingsObject);
        }

        /// <summary>
        /// Searches the object's properties recursively and builds one service entry per address
        /// property. A property that carries TypeConverterAttribute is searched as a nested object.
        /// Properties marked Browsable(false), properties with neither address attribute, and null
        /// values are skipped. An exception anywhere is logged, and the entries collected so far
        /// are returned.
        /// </summary>
        private List<ServiceInfoDTOBase> GetServiceAddressFromSettingsObject(object settingsObject)
        {
            var retVal = new List<ServiceInfoDTOBase>();
            ServiceInfoDTOBase result = null;
            DisplayNameAttribute displayNameAttr = null;
            DescriptionAttribute descAttr = null;

            // A null object, including a null nested property value reached by recursion, yields
            // an empty list.
            if (settingsObject.NotAssigned())
            {
                return retVal;
            }

            try
            {
                foreach (PropertyInfo itmPropInfo in settingsObject.GetType().GetProperties())
                {
                    if (itmPropInfo.GetCustomAttribute<TypeConverterAttribute>(true).Assigned())
                    {
                        // A nested object's entries are added first; the same property is then
                        // still checked for address attributes.
                        retVal.AddRange(this.GetServiceAddressFromSettingsObject(itmPropInfo.GetValue(settingsObject)));
                    }

                    // If Url attribute not found, continue
                    var netTcpBindingServiceAddress = itmPropInfo.GetCustomAttribute<NetTcpBindingServiceAddressAttribute>(true);
                    var restBindingServiceAddress = itmPropInfo.GetCustomAttribute<RestBindingServiceAddressAttribute>(true);
                    var browsable = itmPropInfo.GetCustomAttribute<BrowsableAttribute>(true);
                    var itmValue = itmPropInfo.GetValue(settingsObject);

                    if (browsable.Assigned())
                    {
                        if (!browsable.Browsable)
                        {
                            continue;
                        }
                    }

                    if (netTcpBindingServiceAddress.NotAssigned() && restBindingServiceAddress.NotAssigned())
                    {
                        continue;
                    }

                    if (itmValue.NotAssigned())
                    {
                        continue;
                    }

                    // The NetTcp attribute wins when both are present, so the Rest DTO is used
                    // only when just the Rest attribute is found.
                    result = netTcpBindingServiceAddress.NotAssigned() ? (ServiceInfoDTOBase)new RestServiceInfoDTO() : new NetTcpServiceInfoDTO();

                    result.Name = itmPropInfo.Name;
                    result.ServiceAddress = itmValue.ToString().Replace("restservice.svc", "api");

                    displayNameAttr = itmPropInfo.GetCustomAttribute<DisplayNameAttribute>();
                    if (displayNameAttr.Assigned())
                    {
                        result.DisplayName = displayNameAttr.DisplayName;
                    }

                    descAttr = itmPropInfo.GetCustomAttribute<DescriptionAttribute>();

                    if (descAttr.Assigned())
                    {
                        result.Description = descAttr.Description;
                    }

                    retVal.Add(result);
                }
            }
            catch (Exception exc)
            {
                NTrace.Instance().Error(exc);
            }

            return retVal;
        }

        /// <summary>
        /// Loads every library in the setting's folder into this domain, so dependencies are
        /// already loaded when the main library needs them. The main library is the file whose path
        /// equals GetDllPath exactly. Any failure, including finding no such file, leaves retVal
        /// null and puts the exception message in errorMessage.
        /// </summary>
        private object InstantiateObject(ZENMETRA.Services.Settings.Contracts.ServiceHost.SettingsDTO dto, out string errorMessage)
        {
            errorMessage = null;
            object retVal = null;

            try
            {
                this.dllFileName = GetDllPath(dto);
                Assembly mainDLL = null;

                foreach (string fileName in Directory.GetFiles(GetFolder(dto), "*.dll"))
                {
                    Assembly a = Assembly.LoadFrom(fileName);
                    if (fileName == this.dllFileName)
                    {
                        mainDLL = a;
                    }
                }

                // Our Assembly is *.Customs
                Type t = mainDLL.GetType(string.Format(Constants.StringConstants.ZeroDotOne, Constants.StringConstants.SettingsLibraryAssemblyName, Constants.StringConstants.SettingHelper));

                // Calls the helper's public static member named by the constant; its result, as a
                // string, is the full name of the settings class.
                string className = t.InvokeMember(Constants.StringConstants.GetSettingsClassName, BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod, null, t, null).ToString();

                retVal = ZENMETRA.Services.Settings.Contracts.Proxies.SettingsProxyHelper.DeserializeSettings(dto.Setting, mainDLL.GetType(className), StringConstants.PublicKey);
            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
            }

            return retVal;
        }

        /// <summary>
        /// Fetches the current settings for the DTO's application, id and version, and throws on a
        /// failed call. Only when settings are returned does it replace dto.Setting, rewrite the
        /// library files and store the row version; otherwise the DTO and files are left as they
        /// were.
        /// </summary>
        internal static void RefreshDTO(ZENMETRA.Services.Settings.Contracts.ServiceHost.SettingsDTO dto)
        {
            ZENMETRA.Services.Settings.Contracts.ServiceHost.GetSettingsRequest getSettings = new ZENMETRA.Services.Settings.Contracts.ServiceHost.GetSettingsRequest()
            {
                AppId = dto.AppId.Value,
                Id = dto.Id,
                Version = dto.Version
            };

            ZENMETRA.Services.Settings.Contracts.ServiceHost.GetSettingResponse response = SettingsServiceConnect.Instance().GetSettings(getSettings);

            if (response.CallStatus == ZENMETRA.Services.Settings.Contracts.ServiceHost.NServiceCallStatus.Fail)
            {
                throw new Exception(response.CallStatusText);
            }

            if (response.AppSettings.Assigned())
            {
                dto.Setting = response.AppSettings;
                UpdateDll(dto);
                SaveCurrentRowVersion(dto, response.AppSettingsRowVersion);
            }
        }

        internal static string GetTempFolder()
        {
            // The Temp folder sits beside the executing assembly and is created on first use.
            string tempFolder = String.Format(Constants.StringConstants.ZeroOneTwoThree, Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Path.DirectorySeparatorChar, Constants.StringConstants.Temp, Path.DirectorySeparatorChar);

            if (!Directory.Exists(tempFolder))
            {
                Directory.CreateDirectory(tempFolder);
            }

            return tempFolder;
        }

        private static ZENMETRA.Services.Settings.Contracts.ServiceHost.SettingsLibraryResponse GetAppSettingsLibrary(ZENMETRA.Services.Settings.Contracts.ServiceHost.SettingsDTO dto)
        {
            ZENMETRA.Services.Settings.Contracts.ServiceHost.GetSettingsRequest getSettingsLibrary = new ZENMETRA.Services.Settings.Contracts.ServiceHost.GetSettingsRequest()
            {
                AppId = dto.AppId.Value,
                Id = dto.Id,
                Version = dto.Version
            };

            ZENMETRA.Services.Settings.Contracts.ServiceHost.SettingsLibraryResponse response = SettingsServiceConnect.Instance().GetSettingsLibrary(getSettingsLibrary);

            if (response.CallStatus == ZENMETRA.Services.Settings.Contracts.ServiceHost.NServiceCallStatus.Fail)
            {
                throw new Exception(response.CallStatusText);
            }

            return response;
        }

        /// <summary>
        /// Builds the main library path from the folder, the library assembly name, the DTO id
        /// (empty when unassigned) and the dll extension, in the order the template places them,
        /// and creates the folder if needed.
        /// </summary>
        private static string GetDllPath(ZENMETRA.Services.Settings.Contracts.ServiceHost.SettingsDTO dto)
        {
            string folder = GetFolder(dto);
            string retVal = String.Format(Constants.StringConstants.ZeroOneTwoThreeFourFive, folder, Path.DirectorySeparatorChar, Constants.StringConstants.SettingsLibraryAssemblyName, dto.Id.Assigned() ? dto.Id : string.Empty, Constants.StringConstants.Dot, Constants.StringConstants.dll);

            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            return retVal;
        }

        private static string GetFolder(ZENMETRA.Services.Settings.Contracts.ServiceHost.SettingsDTO dto)
        {
            return String.Format(Constants.StringConstants.ZeroOne, GetTempFolder(), GetDtoSpecificString(dto));
        }

        /// <summary>
        /// Always overwrites the main library with the downloaded bytes. When form libraries are
        /// also returned, every other dll in the folder is deleted and each package is written
        /// back. Each failed delete or write is logged and skipped, so the update continues.
        /// </summary>
        private static void UpdateDll(ZENMETRA.Services.Settings.Contracts.ServiceHost.SettingsDTO dto)
        {
            var dllPath = GetDllPath(dto);
            var response = GetAppSettingsLibrary(dto);
            File.WriteAllBytes(dllPath, response.Library);
            if (response.FormLibraries.NotAssigned())
            {
                return;
            }
            var path = GetFolder(dto);
            // Delete all files excluding main dll
            foreach (var item in Directory.GetFiles(path, "*.dll"))
            {
                try
                {
                    if (item != dllPath)
                    {
                        File.Delete(item);
                    }
                }
                catch (Exception exc)
                {
                    NTrace.Instance().Error(exc);
                }
            }
            // Write all files back to disk
            var basePath = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            foreach (var dllPackage in response.FormLibraries)
            {
                try
                {
                    var fileName = Path.GetFullPath(path + Path.DirectorySeparatorChar + dllPackage.FileName);
                    // A package name that resolves outside the folder is rejected; for example
                    // "..\x.dll" resolves to the parent and is logged and skipped, while
                    // "sub\y.dll" is written into a new subfolder.
                    if (!fileName.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new IOException(string.Format("Library file name '{0}' is outside of folder '{1}'.", dllPackage.FileName, basePath));
                    }
                    var tempPath = Path.GetDirectoryName(fileName);
                    if (!Directory.Exists(tempPath))
                    {
                        Directory.CreateDirectory(tempPath);
                    }
                    File.WriteAllBytes(fileName, dllPackage.FileContent);
                }
                catch (Exception exc)
                {
                    NTrace.Instance().Error(exc);
                }
            }
        }

        /// <summary>
        /// Reads the row version stored beside the main library as a ".rv" file, returning null
        /// when none exists.
        /// </summary>
        private static byte[] GetCurrentRowVersion(ZENMETRA.Services.Settings.Contracts.ServiceHost.SettingsDTO dto)
        {
            string fileName = GetDllPath(dto) + ".rv";

            if (File.Exists(fileName))
            {
                return File.ReadAllBytes(fileName);
            }

            return null;
        }

        private static void SaveCurrentRowVersion(ZENMETRA.Services.Settings.Contracts.ServiceHost.SettingsDTO dto, byte[] rowVersion)
        {
            // Overwrites the ".rv" file beside the main library with the row version returned
            // alongside the settings.
            File.WriteAllBytes(GetDllPath(dto) + ".rv", rowVersion);
        }

        /// <summary>
        /// Sends dto.Setting to the service without a schema check and throws with the service's
        /// text when the call fails.
        /// </summary>
        public void SaveSetting(ZENMETRA.Services.Settings.Contracts.ServiceHost.SettingsDTO dto)
        {
            ZENMETRA.Services.Settings.Contracts.ServiceHost.UpdateSettingsRequest updateSettings = new ZENMETRA.Services.Settings.Contracts.ServiceHost.UpdateSettingsRequest()
            {
                AppId = dto.AppId.Value,
                Id = dto.Id,
                Version = dto.Version,
                Settings = dto.Setting,
                CheckSchema = false
            };

            ZENMETRA.Services.Settings.Contracts.ServiceHost.NServiceCallResult response = SettingsServiceConnect.Instance().UpdateSettings(updateSettings);

            if (response.CallStatus == ZENMETRA.Services.Settings.Contracts.ServiceHost.NServiceCallStatus.Fail)
            {
                throw new Exception(response.CallStatusText);
            }
        }
    }
}
