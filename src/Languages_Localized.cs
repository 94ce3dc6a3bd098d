/*
 * Loads the Unity text resource at "Idiomas/LanguagesXML" and deserializes it with XmlSerializer
 * into a ColCadenas root holding a Cadenas list of Cadena entries. Each entry carries one string
 * per language code, read from the XML attribute of the same name. Load returns null when the
 * resource is missing.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
//Clase auxiliar para los XMLs
[XmlRoot("ColCadenas")]
public class ContenedorCadenas
{
	[XmlArray("Cadenas")]
	[XmlArrayItem("Cadena")]
	public List<CadenaXML> Cadenas = new List<CadenaXML>();
	
    public static ContenedorCadenas Load()
    {
        // The "as" cast yields null if the resource is absent or is not a TextAsset, which leads
        // to the null return instead of an exception.
        TextAsset _xml = Resources.Load("Idiomas/LanguagesXML") as TextAsset;
        if(_xml != null) {
            Stream _stream = new MemoryStream(_xml.bytes);
            XmlSerializer serializer = new XmlSerializer(typeof(ContenedorCadenas));
            
            // The using block disposes the memory stream after Deserialize has read it.
            using(_stream) {
                return serializer.Deserialize(_stream) as ContenedorCadenas;
            }
        }

        return null;
        
    }
    
}

public class CadenaXML
{
	[XmlAttribute("es")]
	public string CadenaES;
	[XmlAttribute("en")]
	public string CadenaEN;
	[XmlAttribute("it")]
	public string CadenaIT;
	[XmlAttribute("fr")]
	public string CadenaFR;
	[XmlAttribute("de")]
	public string CadenaDE;
	[XmlAttribute("pt")]
	public string CadenaPT;
	[XmlAttribute("sv")]
	public string CadenaSV;
	[XmlAttribute("no")]
	public string CadenaNO;
	[XmlAttribute("ru")]
	public string CadenaRU;
	[XmlAttribute("fi")]
	public string CadenaFI;
	[XmlAttribute("da")]
	public string CadenaDA;
	[XmlAttribute("cs")]
	public string CadenaCS;
	[XmlAttribute("ct")]
	public string CadenaCT;
	[XmlAttribute("ko")]
	public string CadenaKO;

}
