namespace CSampler_Pro.Properties {
    // User-scoped settings, kept in user.config between runs.
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string carpetaProyectos {
            get {
                return ((string)(this["carpetaProyectos"]));
            }
            set {
                this["carpetaProyectos"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string carpetaArchivos {
            get {
                return ((string)(this["carpetaArchivos"]));
            }
            set {
                this["carpetaArchivos"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string opcionNombreArchivo {
            get {
                return ((string)(this["opcionNombreArchivo"]));
            }
            set {
                this["opcionNombreArchivo"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string opcionNombreDePiloto {
            get {
                return ((string)(this["opcionNombreDePiloto"]));
            }
            set {
                this["opcionNombreDePiloto"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string opcionFechaHora {
            get {
                return ((string)(this["opcionFechaHora"]));
            }
            set {
                this["opcionFechaHora"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string opcionLugar {
            get {
                return ((string)(this["opcionLugar"]));
            }
            set {
                this["opcionLugar"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string opcionCircuito {
            get {
                return ((string)(this["opcionCircuito"]));
            }
            set {
                this["opcionCircuito"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string opcionMotor {
            get {
                return ((string)(this["opcionMotor"]));
            }
            set {
                this["opcionMotor"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string opcionProtocolo {
            get {
                return ((string)(this["opcionProtocolo"]));
            }
            set {
                this["opcionProtocolo"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string opcionModeloEquipo {
            get {
                return ((string)(this["opcionModeloEquipo"]));
            }
            set {
                this["opcionModeloEquipo"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string opcionNroSerieEquipo {
            get {
                return ((string)(this["opcionNroSerieEquipo"]));
            }
            set {
                this["opcionNroSerieEquipo"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string opcionVersionFirmware {
            get {
                return ((string)(this["opcionVersionFirmware"]));
            }
            set {
                this["opcionVersionFirmware"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string opcionIdVehiculo {
            get {
                return ((string)(this["opcionIdVehiculo"]));
            }
            set {
                this["opcionIdVehiculo"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string opcionDescVehiculo {
            get {
                return ((string)(this["opcionDescVehiculo"]));
            }
            set {
                this["opcionDescVehiculo"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string opcionDuracion {
            get {
                return ((string)(this["opcionDuracion"]));
            }
            set {
                this["opcionDuracion"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string opcionVueltas {
            get {
                return ((string)(this["opcionVueltas"]));
            }
            set {
                this["opcionVueltas"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string opcionSesion {
            get {
                return ((string)(this["opcionSesion"]));
            }
            set {
                this["opcionSesion"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string opcionEvento {
            get {
                return ((string)(this["opcionEvento"]));
            }
            set {
                this["opcionEvento"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string opcionComentarios {
            get {
                return ((string)(this["opcionComentarios"]));
            }
            set {
                this["opcionComentarios"] = value;
            }
        }
    }
}
