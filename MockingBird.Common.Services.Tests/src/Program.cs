/*
 * Test-host program whose Main does nothing; the tests live elsewhere.
 */
using System.Xml.Schema;
using MockingBird.Common.Services.Wsdl;

namespace MockingBird.Common.Services.Tests
{
  class Program
  {
    static void Main(string[] args)
    {
    }
  }
}
