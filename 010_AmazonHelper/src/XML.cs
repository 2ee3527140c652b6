/*
 * Builds an XML document describing books. CreateXML makes a document with a UTF-8 declaration and
 * an empty Books root. SaveBaseBookInfoToXML then appends one Item element per book, with one
 * child element per field. The two CreateNode overloads each add a single child with trimmed text,
 * and they swallow any exception so that one bad field does not stop the rest. The document must
 * come from CreateXML, or otherwise already have a root, because items are appended to
 * DocumentElement.
 */
namespace AmazonHelper
{
    using System;
    using System.Xml;

    using SoltaRia.AEM;

    public static class XML
    {
        /// <summary>
        /// Appends the element even when its text is null or empty, so empty fields still appear as
        /// empty tags. If ElementName is null or empty, CreateElement throws and the catch silently
        /// drops the node.
        /// </summary>
        public static void CreateNode(XmlDocument xml, XmlElement xelement, string ElementName, string ElementText)
        {
            try
            {
                // Создание нового элемента.
                var xnew = xml.CreateElement(ElementName);

                if (!string.IsNullOrEmpty(ElementName) && !string.IsNullOrEmpty(ElementText))
                {
                    xnew.InnerText = ElementText.Trim();
                }

                // Нормализуем текст в узлах
                xnew.Normalize();

                // Добавляем узел в документ.
                xelement.AppendChild(xnew);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Unlike the other overload, this one skips the element entirely when the name or text is
        /// empty. It adds the attribute only when both its name and value are non-empty, and the
        /// attribute value is not trimmed.
        /// </summary>
        public static void CreateNode(XmlDocument xml, XmlElement xelement, string ElementName, string ElementText, string AttributeName, string AttributeText)
        {
            try
            {
                if (string.IsNullOrEmpty(ElementName) || string.IsNullOrEmpty(ElementText))
                {
                    return;
                }

                // Создание нового элемента.
                var xnew = xml.CreateElement(ElementName);

                if (!string.IsNullOrEmpty(ElementName) && !string.IsNullOrEmpty(ElementText))
                {
                    xnew.InnerText = ElementText.Trim();
                }

                if (!string.IsNullOrEmpty(AttributeName) && !string.IsNullOrEmpty(AttributeText))
                {
                    xnew.SetAttribute(AttributeName, AttributeText);
                }

                // Нормализуем текст в узлах
                xnew.Normalize();

                // Добавляем узел в документ.
                xelement.AppendChild(xnew);
            }
            catch (Exception)
            {
            }
        }

        public static XmlDocument CreateXML()
        {
            // Создаем новый документ
            var xml = new XmlDocument();
            var xmldeclaration = xml.CreateXmlDeclaration("1.0", "UTF-8", null);
            // Добавляем в новый документ объявление
            xml.AppendChild(xmldeclaration);
            // Создаем корневой узел.
            var nodeSessionExecutes = xml.CreateElement("Books");
            // Добавляем корневой узел в документ.
            xml.AppendChild(nodeSessionExecutes);
            return xml;
        }

        /// <summary>
        /// Precondition: xml already has a root element. numberItem becomes the ID attribute, so 3
        /// gives ID="3". No exception handling wraps this method, so a null Authors or Genres
        /// collection throws to the caller.
        /// </summary>
        public static void SaveBaseBookInfoToXML(XmlDocument xml, WebBook res, int numberItem)
        {
            // создание нового элемента.
            var nodeitem = xml.CreateElement("Item");

            nodeitem.SetAttribute("ID", numberItem.ToString());

            // добавление элемента в документ
            xml.DocumentElement.AppendChild(nodeitem);

            CreateNode(xml, nodeitem, "Title", res.Title);

            // Authors with an image URL use the attribute overload, which drops an author whose
            // name is empty. The others use the plain overload, which keeps an empty Author
            // element.
            foreach (BaseAuthorInfo ba in res.Authors)
            {
                if (!string.IsNullOrEmpty(ba.ImageURL))
                {
                    CreateNode(xml, nodeitem, "Author", ba.Name, "ImageURL", ba.ImageURL);
                }
                else
                {
                    CreateNode(xml, nodeitem, "Author", ba.Name);
                }
            }

            CreateNode(xml, nodeitem, "Language", res.Language);

            // Each genre becomes its own sibling Genre element, in collection order.
            foreach (string ge in res.Genres)
            {
                CreateNode(xml, nodeitem, "Genre", ge);
            }

            CreateNode(xml, nodeitem, "Publisher", res.Publisher);

            CreateNode(xml, nodeitem, "Serie", res.Series);

            CreateNode(xml, nodeitem, "Edition", res.Edition);

            CreateNode(xml, nodeitem, "ISBN", res.ISBN);

            CreateNode(xml, nodeitem, "ISBN13", res.ISBN13);

            CreateNode(xml, nodeitem, "NumberOfPages", res.NumberOfPages);

            CreateNode(xml, nodeitem, "PublicationDate", res.PublicationDate);

            CreateNode(xml, nodeitem, "Binding", res.Binding);

            CreateNode(xml, nodeitem, "Weight", res.Weight);

            CreateNode(xml, nodeitem, "Height", res.Height);

            CreateNode(xml, nodeitem, "Length", res.Length);

            CreateNode(xml, nodeitem, "Width", res.Width);

            // The tag names are fixed output names and do not always match the property names:
            // FormatedPrice is written as FormattedPrice and Series as Serie.
            CreateNode(xml, nodeitem, "FormattedPrice", res.FormatedPrice);

            CreateNode(xml, nodeitem, "SmallImage", res.SmallImage);

            CreateNode(xml, nodeitem, "DetailPageURL", res.DetailUrl);

            CreateNode(xml, nodeitem, "LargeImage", res.LargeImage);

            CreateNode(xml, nodeitem, "LargeBackImage", res.BackImage);

            CreateNode(xml, nodeitem, "Description", res.Description);

            CreateNode(xml, nodeitem, "TOC", res.TOC);

            CreateNode(xml, nodeitem, "Exception", res.Exception);
        }
    }
}
