/*
 * Prints the root folder of the newest active installation that contains a requested product. Main
 * parses the arguments into name/value pairs, takes the one named product or p, and passes its
 * value to DsGetProductPath. That method collects root paths from ConfigurationInfo and lets
 * MaxBusApiVersion pick the highest version by folder name. With no matching installation an empty
 * line is printed, and a missing option prints an error instead.
 */
using dSPACE.InstallationManager.API;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace DsGetProductPath
{
    class Prgramm
    {
        public enum Option
        {
            Name,
            ShortName
        }
        public class CmdOption
        {
            public string Name { get; set; }
            public string Value { get; set; }
            public Option Option { get; set; }
        }

        private static string DsGetProductPath(string productName)
        {
            // instantiate configuration info
            ConfigurationInfo myConfigInfo = new ConfigurationInfo();
            #region find installations that have the product in question
            List<string> allRootPaths = new List<string>();

            // list all installed installations
            foreach (var installation in myConfigInfo.Installations)
            {
                // check if one of the installed products is the requested one
                foreach (var product in installation.Products)
                {
                    if (product.UniqueName == productName)
                    {
                        // Inactive installations are skipped even when they hold the product, so a
                        // product installed only inactively yields an empty result.
                        if (installation.IsActive)
                        {
                            allRootPaths.Add(installation.RootPath);
                        }                                               
                    }
                }
            }
            #endregion
            // The empty string signals no match, and MaxBusApiVersion reads element 0, so it needs
            // at least one path.
            if (allRootPaths.Count == 0) return "";
            return MaxBusApiVersion(allRootPaths);
        }

        /// <summary>
        /// Each path's last folder name must be a number, a dash and a suffix. The number decides
        /// first, and on a tie a suffix of A gives way to any other suffix. Among 2020-A, 2021-A
        /// and 2020-B this returns the 2021-A path. When no rule prefers the candidate, the earlier
        /// path stays, so 2020-B beats a later 2020-A.
        /// </summary>
        private static string MaxBusApiVersion(List<string> busApiRootPath)
        {
            var maxVersion = Path.GetFileName(busApiRootPath[0]);
            var rootPath = busApiRootPath[0];
            for (int idx = 0; idx < busApiRootPath.Count; idx++)
            {
                string currentVersion = Path.GetFileName(busApiRootPath[idx]);
                if (int.Parse(maxVersion.Split('-')[0]) > int.Parse(currentVersion.Split('-')[0]))
                {
                    continue;
                }
                else if (int.Parse(maxVersion.Split('-')[0]) < int.Parse(currentVersion.Split('-')[0]))
                {
                    maxVersion = currentVersion;
                    rootPath = busApiRootPath[idx];
                    continue;
                }
                else if (maxVersion.Split('-')[1] == currentVersion.Split('-')[1])
                {
                    continue;
                }
                else if (maxVersion.Split('-')[1] == "A")
                {
                    maxVersion = currentVersion;
                    rootPath = busApiRootPath[idx];
                    continue;
                }
            }
            return rootPath;
        }

        static void Main(string[] args)
        {
            var opts = ParseOptions(args);

            // Only the name is compared, so -product and --p also match, and the Option kind is
            // not checked.
            var productOption = opts.FirstOrDefault(x => x.Name == "product" || x.Name == "p");
            if (productOption == null)
            {
                Console.Error.WriteLine("Parameter format not correct");
            }
            else
            {
                var productPath = DsGetProductPath(productOption.Value);
                Console.Out.WriteLine(productPath);
            }
        }

        /// <summary>
        /// A value attaches to the latest flag. A flag directly followed by another flag is stored
        /// with a null Value, a trailing flag with no value is not returned, and bare words with no
        /// flag before them are dropped.
        /// </summary>
        static List<CmdOption> ParseOptions(string[] args)
        {
            var options = new List<CmdOption>();
            CmdOption currentOption = null;

            foreach (string item in args)
            {
                if (string.IsNullOrWhiteSpace(item))
                {
                    continue;
                }
                else if (item.StartsWith("--", StringComparison.Ordinal))
                {
                    if (currentOption != null)
                        options.Add(currentOption);
                    currentOption = new CmdOption() { Option = Option.Name, Name = item.Substring(2) };
                }
                else if (item.StartsWith("-", StringComparison.Ordinal))
                {
                    if (currentOption != null)
                        options.Add(currentOption);
                    currentOption = new CmdOption() { Option = Option.ShortName, Name = item.Substring(1) };
                }
                else if (currentOption != null)
                {
                    currentOption.Value = item;

                    options.Add(currentOption);
                    currentOption = null;
                }
            }

            return options;
        }
    }
}
