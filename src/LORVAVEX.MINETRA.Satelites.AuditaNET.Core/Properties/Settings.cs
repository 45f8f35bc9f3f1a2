/*
 * Exposes the assembly's read-only application settings through one shared instance. The settings
 * hold a web service address, a temporary folder, seventeen CSV list addresses on the tax
 * authority's public site, two catalogue page addresses and one e-mail recipient. Every setting
 * property is application-scoped with no setter. Its value comes from the applicationSettings
 * section of the config file, or from the DefaultSettingValue attribute when that file has no
 * entry. Because the scope is application, the values can't be changed or saved at run time.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties {


    /// <summary>
    /// Sealed and internal, so only this assembly reads these settings and no subclass can add to
    /// them.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the instance so that access through it is thread-safe. The static
        /// initializer builds it once, and Default returns that same object every time.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        /// <summary>
        /// Use Settings.Default rather than new Settings(), since only this instance is the
        /// synchronized one.
        /// </summary>
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// SpecialSetting.WebServiceUrl marks this value as a web service address. The endpoint can
        /// then be changed in the config file without rebuilding.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.dalvatix.com.mx/DalvatixServices/v33/DalvatixService.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string AuditaNETCore_mx_com_dalvatix_www_DalvatixService {
            get {
                // The indexer looks the setting up by this string, so the literal must match the
                // property name exactly. Renaming one without the other throws
                // SettingsPropertyNotFoundException when the getter runs.
                return ((string)(this["AuditaNETCore_mx_com_dalvatix_www_DalvatixService"]));
            }
        }
        
        /// <summary>
        /// This and the list settings below each hold a full address to one CSV file. The getter
        /// returns only the string, and downloading or parsing the file is done outside this class.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://omawww.sat.gob.mx/cifras_sat/Documents/Listado_Completo_69-B.csv")]
        public string Listado69B {
            get {
                return ((string)(this["Listado69B"]));
            }
        }
        
        /// <summary>
        /// The default is an absolute folder path ending in a backslash, so appending a file name
        /// gives a full path. For example, TempPath + "list.csv" lands inside the folder. A config
        /// value without the trailing backslash would join the names wrongly unless Path.Combine is
        /// used.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("C:\\WSHENET\\LORVAVEX\\MINETRA\\TEMP\\")]
        public string TempPath {
            get {
                return ((string)(this["TempPath"]));
            }
        }
        
        /// <summary>
        /// Listado69 and Listado69B are separate entries with separate defaults. Overriding one in
        /// the config file leaves the other at its default.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://omawww.sat.gob.mx/cifras_sat/Documents/Listado_Completo_69.csv")]
        public string Listado69 {
            get {
                return ((string)(this["Listado69"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://omawww.sat.gob.mx/cifras_sat/Documents/Cancelados.csv")]
        public string Cancelados {
            get {
                return ((string)(this["Cancelados"]));
            }
        }
        
        /// <summary>
        /// The four Condonados entries each point to their own CSV file. Every list entry repeats
        /// the full host address, so a change of host means editing all seventeen entries.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://omawww.sat.gob.mx/cifras_sat/Documents/Condonadosart74CFF.csv")]
        public string CondonadosMultas {
            get {
                return ((string)(this["CondonadosMultas"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://omawww.sat.gob.mx/cifras_sat/Documents/Condonadosart146BCFF.csv")]
        public string CondonadosConcursoMercantil {
            get {
                return ((string)(this["CondonadosConcursoMercantil"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://omawww.sat.gob.mx/cifras_sat/Documents/Condonadosart21CFF.csv")]
        public string CondonadosRecargos {
            get {
                return ((string)(this["CondonadosRecargos"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://omawww.sat.gob.mx/cifras_sat/Documents/CondonadosporDecreto.csv")]
        public string CondonadosDecreto {
            get {
                return ((string)(this["CondonadosDecreto"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://omawww.sat.gob.mx/cifras_sat/Documents/Retornoinversiones.csv")]
        public string RetornoInversiones {
            get {
                return ((string)(this["RetornoInversiones"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://omawww.sat.gob.mx/cifras_sat/Documents/Exigibles.csv")]
        public string Exigibles {
            get {
                return ((string)(this["Exigibles"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://omawww.sat.gob.mx/cifras_sat/Documents/Firmes.csv")]
        public string Firmes {
            get {
                return ((string)(this["Firmes"]));
            }
        }
        
        /// <summary>
        /// The space in this file name is percent-encoded as %20, so the address can be used as a
        /// URI exactly as given.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://omawww.sat.gob.mx/cifras_sat/Documents/No%20localizados.csv")]
        public string NoLocalizados {
            get {
                return ((string)(this["NoLocalizados"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://omawww.sat.gob.mx/cifras_sat/Documents/Sentencias.csv")]
        public string Sentencias {
            get {
                return ((string)(this["Sentencias"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://omawww.sat.gob.mx/cifras_sat/Documents/Eliminados.csv")]
        public string Eliminados {
            get {
                return ((string)(this["Eliminados"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://omawww.sat.gob.mx/cifras_sat/Documents/Definitivos.csv")]
        public string Definitivos {
            get {
                return ((string)(this["Definitivos"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://omawww.sat.gob.mx/cifras_sat/Documents/Desvirtuados.csv")]
        public string Desvirtuados {
            get {
                return ((string)(this["Desvirtuados"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://omawww.sat.gob.mx/cifras_sat/Documents/Presuntos.csv")]
        public string Presuntos {
            get {
                return ((string)(this["Presuntos"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://omawww.sat.gob.mx/cifras_sat/Documents/SentenciasFavorables.csv")]
        public string SentenciasFavorables {
            get {
                return ((string)(this["SentenciasFavorables"]));
            }
        }
        
        /// <summary>
        /// URLCatalogo69 and URLCatalogo69B point to HTML pages, not CSV files like the list
        /// entries. They should not be fed to code that parses the lists.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://omawww.sat.gob.mx/cifras_sat/Paginas/datos/vinculo.html?page=ListCompleta69.html")]
        public string URLCatalogo69 {
            get {
                return ((string)(this["URLCatalogo69"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://omawww.sat.gob.mx/cifras_sat/Paginas/datos/vinculo.html?page=ListCompleta69B.html")]
        public string URLCatalogo69B {
            get {
                return ((string)(this["URLCatalogo69B"]));
            }
        }
        
        /// <summary>
        /// EmailArticulo69 holds an e-mail address rather than a URL. It is read the same way as
        /// every other string setting here.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("avisos@mail.example")]
        public string EmailArticulo69 {
            get {
                return ((string)(this["EmailArticulo69"]));
            }
        }
    }
}
