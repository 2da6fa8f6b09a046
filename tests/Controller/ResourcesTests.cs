using Jalredex.MPJ6Controller.Properties;
using System.Linq;
using System.Reflection;
using Xunit;

namespace MPJ6Tests.Controller
{
    public class ResourcesTests
    {
        /// <summary>
        /// Globalization loads the strings under the designer's manifest name: every key of the designer has its text.
        /// </summary>
        [Fact]
        public void EveryDesignerKeyHasAText()
        {
            string[] missing = typeof(Resources).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(property => property.PropertyType == typeof(string))
                .Where(property => string.IsNullOrEmpty((string)property.GetValue(null)))
                .Select(property => property.Name)
                .ToArray();

            Assert.Empty(missing);
            Assert.NotEmpty(Resources.MsgStartingDemoMode);
        }
    }
}
