using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace VersionRetriever
{
    /// <summary>
    /// Retrieves all available app information
    /// </summary>
    public class AppData
    {
        private readonly AssemblyName callerName;
        private readonly Assembly callingAssembly;

        /// <summary>
        /// Initializes a new instance of the <see cref="AppData"/> class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AppData()
            : this(true, Assembly.GetCallingAssembly())
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppData"/> class.
        /// </summary>
        /// <param name="seekEntryAssembly">if set to <c>true</c> [seek entry assembly].</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AppData(bool seekEntryAssembly)
            : this(seekEntryAssembly, Assembly.GetCallingAssembly())
        { }

        private AppData(bool seekEntryAssembly, Assembly caller)
        {
            // When seekEntryAssembly is false, callingAssembly stays null here, so the calling
            // assembly is always the one used.
            if (seekEntryAssembly)
                callingAssembly = Assembly.GetEntryAssembly();

            // The caller is the assembly of the method that called a public constructor, taken in
            // that constructor, so it is the application's, not this library's. The fallback is
            // reached when seekEntryAssembly is false or when GetEntryAssembly returns null, as it
            // can when no managed entry point started the process.
            if (callingAssembly == null)
                callingAssembly = caller;

            if (callingAssembly == null)
                throw new InvalidOperationException("Cannot get the application data for this type of application");

            // The name is captured once, so every version property describes the assembly chosen
            // above.
            callerName = callingAssembly.GetName();

            if (callerName == null)
                throw new InvalidOperationException("Cannot get the application version data for this application");
        }

        /// <summary>
        /// Gets the full name (short name, version, culture and public key token)
        /// </summary>
        public string FullName
        {
            // The public key token part reads "null" for an unsigned assembly.
            get { return callerName.FullName; }
        }

        /// <summary>
        /// Gets the short name
        /// </summary>
        public string ShortName
        {
            get { return callerName.Name; }
        }

        /// <summary>
        /// Gets the culture.
        /// </summary>
        public string Culture
        {
            // For a culture-neutral assembly this is the invariant culture's English name,
            // "Invariant Language (Invariant Country)", not an empty string.
            get { return callerName.CultureInfo.EnglishName; }
        }

        /// <summary>
        /// Gets the version number of the caller assembly
        /// </summary>
        public string Version
        {
            get { return callerName.Version.ToString(); }
        }

        /// <summary>
        /// Gets the processor architecture definition
        /// </summary>
        public string Processor
        {
            // This is the enum member name, for example "MSIL", "X86" or "None".
            get { return callerName.ProcessorArchitecture.ToString(); }
        }

        /// <summary>
        /// Gets the copyright info if available.
        /// </summary>
        public string Copyright
        {
            // Attributed assembly info
            get
            {
                // An assembly with no AssemblyCopyrightAttribute falls through to the empty
                // string, never null.
                foreach (Attribute attr in Attribute.GetCustomAttributes(callingAssembly))
                {
                    // This is an exact type match, so an attribute class derived from
                    // AssemblyCopyrightAttribute is ignored. The first match wins, and the
                    // attributes are re-read on every access.
                    if (attr.GetType() == typeof(AssemblyCopyrightAttribute))
                    {
                        return ((AssemblyCopyrightAttribute)attr).Copyright;
                    }
                }
                // If not found, just empty string
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the title if available.
        /// </summary>
        public string Title
        {
            get
            {
                foreach (Attribute attr in Attribute.GetCustomAttributes(callingAssembly))
                {
                    // This is an exact type match, so the first AssemblyTitleAttribute wins. The
                    // scan runs again on every access.
                    if (attr.GetType() == typeof(AssemblyTitleAttribute))
                    {
                        return ((AssemblyTitleAttribute)attr).Title;
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the description if available
        /// </summary>
        public string Description
        {
            get
            {
                foreach (Attribute attr in Attribute.GetCustomAttributes(callingAssembly))
                {
                    if (attr.GetType() == typeof(AssemblyDescriptionAttribute))
                    {
                        return ((AssemblyDescriptionAttribute)attr).Description;
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the company if available
        /// </summary>
        public string Company
        {
            get
            {
                foreach (Attribute attr in Attribute.GetCustomAttributes(callingAssembly))
                {
                    if (attr.GetType() == typeof(AssemblyCompanyAttribute))
                    {
                        return ((AssemblyCompanyAttribute)attr).Company;
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the product if available.
        /// </summary>
        public string Product
        {
            get
            {
                foreach (Attribute attr in Attribute.GetCustomAttributes(callingAssembly))
                {
                    if (attr.GetType() == typeof(AssemblyProductAttribute))
                    {
                        return ((AssemblyProductAttribute)attr).Product;
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the trademark if available
        /// </summary>
        public string Trademark
        {
            get
            {
                foreach (Attribute attr in Attribute.GetCustomAttributes(callingAssembly))
                {
                    if (attr.GetType() == typeof(AssemblyTrademarkAttribute))
                    {
                        return ((AssemblyTrademarkAttribute)attr).Trademark;
                    }
                }
                return string.Empty;
            }
        }
    }
}
