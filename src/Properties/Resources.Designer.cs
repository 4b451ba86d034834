namespace PersonalSigner.SettingsEditor.Properties {
    /// <summary>
    ///   A lokalizált erőforrások kereséséhez használt, erősen típusos erőforrásosztály.
    /// </summary>
    // Az osztály a ResGen vagy a Visual Studio, mint az StronglyTypedResourceBuilder
    // az erőforrásfájlból automatikusan létrehozott egymegosztott osztály segítségével v17.0.0.0
    //  a PublicClass a /str paraméterrel lett létrehozva.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }
        
        /// <summary>
        ///   Visszaadja az osztály által használt gyorsítótárazott ResourceManager-példányt.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PersonalSigner.SettingsEditor.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Felülírja a jelenlegi szálhoz tartozó CurrentUICulture tulajdonságot az összes
        ///   erőforrás-hozzárendelés kereséséhez az erősen hozzárendelt erőforrásosztály használatával.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   A mainicon nevű helyettesített erőforrások keresése.
        /// </summary>
        internal static System.Drawing.Icon mainicon {
            get {
                object obj = ResourceManager.GetObject("mainicon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
    }
}
