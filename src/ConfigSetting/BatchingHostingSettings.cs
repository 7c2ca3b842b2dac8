/*
 * Reads the BatchingHostingSettings section of App.config, a list of service type names, and
 * resolves each name to a Type.
 */
using System;
using System.Configuration;

namespace Brisalin.IBOSS.PRD.WCF.Services.ConfigSetting
{
    /// <summary>
    /// App.config 中 BatchingHostingSettings 节：要开启的服务类型
    /// </summary>
    public class BatchingHostingSettings : ConfigurationSection
    {
        public static BatchingHostingSettings GetSection()
        {
            // ConfigurationManager.GetSection returns null when the section is absent, so callers
            // get null rather than an empty list.
            return (BatchingHostingSettings)ConfigurationManager.GetSection("BatchingHostingSettings");
        }

        /// <summary>
        /// The empty name with IsDefaultCollection lets entries sit directly inside the section
        /// tag, as &lt;add type="..." /&gt; under the default add/remove/clear collection type.
        /// </summary>
        [ConfigurationProperty("", IsDefaultCollection = true)]
        public ServiceTypeElementCollection ServiceTypes
        {
            get { return (ServiceTypeElementCollection)this[""]; }
        }
    }

    public class ServiceTypeElementCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new ServiceTypeElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ServiceTypeElement)element).TypeName;
        }
    }

    public class ServiceTypeElement : ConfigurationElement
    {
        [ConfigurationProperty("type", IsKey = true, IsRequired = true)]
        public string TypeName
        {
            get { return (string)this["type"]; }
        }

        public Type ServiceType
        {
            // Resolved on every access; throws if the type isn't found. Types outside this
            // assembly and mscorlib need an assembly-qualified name.
            get { return Type.GetType(TypeName, true); }
        }
    }
}
