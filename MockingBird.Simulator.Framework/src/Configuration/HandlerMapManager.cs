/*
 * Holds handlerMap.config in memory as two collections: registrations from handler name to type
 * name, and an ordered list of endpoint-to-handler entries. The constructor loads both from the
 * file. AddHandlerMapEntry changes memory only, until SaveConfiguration rewrites the whole file
 * from the two collections. Both collections are public, so callers can also change them directly
 * before saving.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace MockingBird.Simulator.Framework.Configuration
{
    /// <summary>
    /// Reads and saves handlerMap.config:
    /// &lt;handlerMap&gt;&lt;handlers&gt;&lt;handler name=".." type=".."/&gt;&lt;/handlers&gt;
    /// &lt;map&gt;&lt;entry endpoint=".." handler=".."/&gt;&lt;/map&gt;&lt;/handlerMap&gt;
    /// </summary>
    public class HandlerMapManager
    {
        private readonly string handlerMapFile;

        public HandlerRegistrationInfo HandlerRegistrations { get; } = new HandlerRegistrationInfo();
        public HandlerMapInfo HandlerMap { get; } = new HandlerMapInfo();

        public HandlerMapManager(string file)
        {
            handlerMapFile = file;
            // XElement.Load throws when the file is missing or is not well-formed XML, so no
            // manager exists without its data.
            XElement root = XElement.Load(file);
            foreach (XElement handler in root.Elements("handlers").Elements("handler"))
            {
                // Assigning through the indexer lets a later handler with the same name replace an
                // earlier one; a missing name attribute gives a null key, which Dictionary
                // rejects.
                HandlerRegistrations[(string)handler.Attribute("name")] = (string)handler.Attribute("type");
            }
            foreach (XElement entry in root.Elements("map").Elements("entry"))
            {
                // Entries keep file order, and duplicates are not removed here; a missing
                // attribute leaves that property null.
                HandlerMap.Add(new HandlerMapEntry { Endpoint = (string)entry.Attribute("endpoint"), HandlerName = (string)entry.Attribute("handler") });
            }
        }

        /// <summary>
        /// An entry for an endpoint that is already mapped replaces the earlier one.
        /// </summary>
        public void AddHandlerMapEntry(HandlerMapEntry mapEntry)
        {
            // With A→h1 and B→h2 mapped, adding A→h3 removes the first entry and appends the new
            // one, leaving B→h2, A→h3, so a replaced entry moves to the end.
            HandlerMap.RemoveAll(e => e.Endpoint == mapEntry.Endpoint);
            HandlerMap.Add(mapEntry);
        }

        public void SaveConfiguration()
        {
            XElement handlers = new XElement("handlers");
            foreach (KeyValuePair<string, string> registration in HandlerRegistrations)
            {
                handlers.Add(new XElement("handler", new XAttribute("name", registration.Key), new XAttribute("type", registration.Value)));
            }
            XElement map = new XElement("map");
            foreach (HandlerMapEntry entry in HandlerMap)
            {
                // XAttribute does not accept a null value, so an entry with a null Endpoint or
                // HandlerName makes the save throw.
                map.Add(new XElement("entry", new XAttribute("endpoint", entry.Endpoint), new XAttribute("handler", entry.HandlerName)));
            }
            // The file is replaced; anything it held beyond these handler and entry elements is
            // not written back.
            new XElement("handlerMap", handlers, map).Save(handlerMapFile);
        }

        public List<string> GetRegisteredEndpoints()
        {
            // One name per entry in list order, duplicates included.
            return HandlerMap.ConvertAll(e => e.Endpoint);
        }
    }

    /// <summary>
    /// Handler name to assembly-qualified type name.
    /// </summary>
    public class HandlerRegistrationInfo : Dictionary<string, string>
    {
    }

    /// <summary>
    /// An ordered list, not keyed; lookups by endpoint scan it, and ApplicationConfiguration takes
    /// the first match.
    /// </summary>
    public class HandlerMapInfo : List<HandlerMapEntry>
    {
    }

    public class HandlerMapEntry
    {
        public string Endpoint { get; set; }
        public string HandlerName { get; set; }
    }
}
