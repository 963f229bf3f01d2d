/*
 * Looks up localized text in the assembly's embedded "Infragistics.WebUI.WebDataInput.Strings"
 * resources through a single lazily created SR instance, and formats it when arguments are given.
 * The two attribute classes send designer description and category text through SR.GetString, so
 * property metadata shows the text from the resource table rather than the key it was given.
 */
namespace Infragistics.WebUI.WebDataInput
{
    using System;
    using System.Resources;
    using System.Globalization;

    internal sealed class SR
    {
        private static SR loader;
        private ResourceManager resources;

        private SR()
        {
            resources = new ResourceManager("Infragistics.WebUI.WebDataInput.Strings", GetType().Assembly);
        }

        private static SR GetLoader()
        {
            // Double-checked locking: the outer test skips the lock once the loader exists, and
            // the inner test stops two threads that both saw null from each creating an instance.
            if (loader == null)
            {
                Type srType = typeof(SR);

                lock(srType)
                {
                    if(loader == null)
                    {
                        loader = new SR();
                    }
                }
            }
            
            return loader;
        }

        public static string GetString(string name)
        {
            // The cast selects the culture overload; a null culture makes ResourceManager use the
            // current UI culture.
            return GetString((CultureInfo)null , name);
        }

        public static string GetString(string name, params object[] args)
        {
            return GetString(null , name, args);                    
        }

        public static string GetString(CultureInfo culture, string name)
        {
            return GetString(culture, name, null);         
        }

        public static string GetString(CultureInfo culture, string name, params object[] args)
        {
            SR sys = GetLoader();

            if (sys == null)
            {
                return null;
            }

            string result = sys.resources.GetString(name, culture);
                                                    
            // Formatting runs only when arguments are passed, so a resource containing braces
            // comes back unchanged from calls without arguments.
            if ( args != null && args.Length > 0 )
            {
                result = string.Format(result, args);	
            }
            
            return result;
        }
    }

    [
    AttributeUsage(AttributeTargets.All)
    ]
    internal sealed class LocalizedDescriptionAttribute : System.ComponentModel.DescriptionAttribute
    {
        private bool loaded = false;

        public LocalizedDescriptionAttribute(string description) : base(description)
        {
        }

        public override string Description  
        {
            get
            {
                // The lookup runs once per attribute instance; setting DescriptionValue makes
                // base.Description return the resolved text on every later read.
                if (!loaded)
                {
                    loaded = true;

                    DescriptionValue = SR.GetString(base.Description);
                }

                return base.Description;
            }
        }
    }

    [
    AttributeUsage(AttributeTargets.All)
    ]
    internal sealed class LocalizedCategoryAttribute : System.ComponentModel.CategoryAttribute
    {
        public LocalizedCategoryAttribute(string category) : base(category)
        {
        }

        /// <summary>
        /// CategoryAttribute calls this when its Category is read, passing the key given to the
        /// constructor.
        /// </summary>
        protected override string GetLocalizedString(string value)
        { 
            return SR.GetString(value);
        }
    }
}
