// Stands in for the Installation Manager API, which is not to be had here. It lists the installations
// of the text file that INSTALLATIONS_FILE names, one a line: root path|true or false|product,product
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace dSPACE.InstallationManager.API
{
    public class Product
    {
        public string UniqueName { get; set; }
    }

    public class Installation
    {
        public string RootPath { get; set; }
        public bool IsActive { get; set; }
        public List<Product> Products { get; set; }
    }

    public class ConfigurationInfo
    {
        public List<Installation> Installations { get; } = new List<Installation>();

        public ConfigurationInfo()
        {
            var file = Environment.GetEnvironmentVariable("INSTALLATIONS_FILE");
            if (string.IsNullOrEmpty(file) || !File.Exists(file)) return;

            foreach (var line in File.ReadAllLines(file))
            {
                if (string.IsNullOrWhiteSpace(line)) continue;
                var parts = line.Split('|');
                Installations.Add(new Installation()
                {
                    RootPath = parts[0],
                    IsActive = bool.Parse(parts[1]),
                    Products = parts[2].Split(',').Select(x => new Product() { UniqueName = x }).ToList()
                });
            }
        }
    }
}
