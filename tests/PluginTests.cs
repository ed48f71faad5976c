/*
 * Tests that the configuration helper opens the `.config` file beside the assembly defining a
 * given type and reads its settings. The test also checks that a section type from a dynamically
 * emitted assembly, which cannot be found by name, is still resolved. The file is written to disk
 * before the helper is called. The remaining tests check the plugin exception types.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using Xunit;

namespace QuaveVio.DeviceManagement.Plugins.Tests
{
    /// <summary>
    /// Base class for the emitted section type, so the test can read the parsed value through
    /// `Port`.
    /// </summary>
    public class PortSection : ConfigurationSection
    {
        [ConfigurationProperty("port")]
        public int Port => (int)this["port"];
    }

    public class PluginTests
    {
        [Fact]
        public void OpensTheConfigurationOfTheLibraryThatDefinesTheType()
        {
            // A library loaded in the process that the runtime cannot find by its name.
            TypeBuilder builder = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("Acme.Sensor"), AssemblyBuilderAccess.Run)
                .DefineDynamicModule("Acme.Sensor").DefineType("Acme.SensorSection", TypeAttributes.Public, typeof(PortSection));
            // Public parameterless constructor, so the section can be created from its type name.
            builder.DefineDefaultConstructor(MethodAttributes.Public);
            Type sectionType = builder.CreateType();
            // The assembly's location plus `.config`, for example `Tests.dll.config`.
            string path = typeof(PortSection).Assembly.Location + ".config";
            File.WriteAllText(path, "<configuration><configSections><section name=\"sensor\" type=\"Acme.SensorSection, Acme.Sensor\" />" +
                "</configSections><appSettings><add key=\"name\" value=\"probe\" /></appSettings><sensor port=\"4711\" /></configuration>");

            Configuration config = ConfigurationHelper.GetPluginConfiguration(typeof(PortSection));

            Assert.Equal(path, config.FilePath);
            Assert.Equal("probe", config.AppSettings.Settings["name"].Value);
            ConfigurationSection section = config.GetSection("sensor");
            // `Assert.Same` proves the section was created from the emitted type itself.
            Assert.Same(sectionType, section.GetType());
            Assert.Equal(4711, ((PortSection)section).Port);
        }

        [Fact]
        public void PluginExceptionCarriesMessageAndInnerException()
        {
            var inner = new IOException("disk");
            // `Assert.Throws` passes only on the exact type, not a subclass.
            var ex = Assert.Throws<PluginException>((Action)(() => throw new PluginException("failed", inner)));
            Assert.Equal("failed", ex.Message);
            Assert.Same(inner, ex.InnerException);
        }

        [Fact]
        public void ValidationExceptionIsCaughtAsPluginException()
        {
            // `ThrowsAny` also accepts derived types, so a `PluginValidationException` satisfies a
            // `PluginException` check.
            var ex = Assert.ThrowsAny<PluginException>((Action)(() => throw new PluginValidationException("bad port")));
            Assert.IsType<PluginValidationException>(ex);
            Assert.Equal("bad port", ex.Message);
        }
    }
}
