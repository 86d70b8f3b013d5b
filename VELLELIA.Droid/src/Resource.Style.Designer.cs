#pragma warning disable 1591

namespace VELLELIA.Droid {
    
    
    /// <summary>
    ///  Flattened resource hierarchy of R.*. This is not actually compiled
    ///  to byte code but is used to create Resource.Designer*.cs
    ///  
    ///  Use this for quick reference only. This isn't strongly-typed.
    /// 
    /// </summary>
    /// <remarks>
    ///  AUTO-GENERATED FILE. DO NOT MODIFY. 
    ///  ANY CHANGES MADE TO THIS FILE WILL BE LOST.
    /// </remarks>
    public partial class Resource {
        
        public partial class Style {
            
            static Style() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Style() {
            }
        }
    }
}
#pragma warning restore 1591
