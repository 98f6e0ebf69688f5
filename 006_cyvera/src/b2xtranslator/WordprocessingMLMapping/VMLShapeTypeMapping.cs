/*
 * Writes one element per ShapeType to _writer, skipping OvalType but flushing the writer in every
 * case. Apply writes all attributes first, because XmlWriter attaches attributes to the element
 * still open. It then writes the children: joins, formulas, a path element, the _lock element, a
 * text-path element and handles, each only when the ShapeType carries data for it. GenerateTypeId
 * supplies the id attribute. _lock is built once per mapping instance and reused by every Apply
 * call.
 */
using System.Text;
using System.Xml;
using b2xtranslator.OfficeDrawing;
using b2xtranslator.OfficeDrawing.Shapetypes;
using b2xtranslator.CommonTranslatorLib;

namespace b2xtranslator.WordprocessingMLMapping
{
    class VMLShapeTypeMapping : PropertiesMapping, IMapping<ShapeType>
    {
        /// <summary>
        /// Created once in the constructor and never recreated, so whatever appendValueAttribute
        /// leaves on it in one Apply call is still there in later calls.
        /// </summary>
        private XmlElement _lock;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="writer">The XmlWriter to write any generated XML</param>
        public VMLShapeTypeMapping(XmlWriter writer)
            : base(writer)
        {
            // The element is only serialized later, through WriteTo inside Apply, and never
            // through _writer directly here.
            _lock = _nodeFactory.CreateElement(ResourceStringDecoder.GetString(508271026), ResourceStringDecoder.GetString(508093800), ResourceStringDecoder.GetString(508122118));
            appendValueAttribute(_lock, ResourceStringDecoder.GetString(508269558), ResourceStringDecoder.GetString(508097941), ResourceStringDecoder.GetString(508095803), ResourceStringDecoder.GetString(508122356));
        }

        /// <summary>
        /// Takes a shape and appends its shapetype as child nodes to the node of this instance
        /// </summary>
        /// <param name="shapeType">The shape to append</param>
        public void Apply(ShapeType shapeType)
        {
            //we skip the oval type
            if (!(shapeType is OvalType))
            {                        
                // Every attribute of this element must be written before the first child element
                // below, because XmlWriter attaches attributes to the element that is currently
                // open.
                _writer.WriteStartElement(ResourceStringDecoder.GetString(508269558), ResourceStringDecoder.GetString(508087211), ResourceStringDecoder.GetString(508122356));
                // The id comes from GenerateTypeId, so two ShapeTypes with the same TypeCode get
                // the same id.
                _writer.WriteAttributeString(ResourceStringDecoder.GetString(508172874), GenerateTypeId(shapeType));
                _writer.WriteAttributeString(ResourceStringDecoder.GetString(508073107), ResourceStringDecoder.GetString(508513569));
                // TypeCode's text is also written as a separate namespaced attribute.
                _writer.WriteAttributeString(ResourceStringDecoder.GetString(508271026), ResourceStringDecoder.GetString(508513587), ResourceStringDecoder.GetString(508122118), shapeType.TypeCode.ToString());

                //adjustments
                if (shapeType.AdjustmentValues != null)
                {
                    // Optional string properties are written only when non-null; an empty string
                    // still produces an empty attribute.
                    _writer.WriteAttributeString(ResourceStringDecoder.GetString(508073143), shapeType.AdjustmentValues);
                }

                //path
                if (shapeType.Path != null)
                {
                    _writer.WriteAttributeString(ResourceStringDecoder.GetString(508088881), shapeType.Path);
                }
                if (shapeType.PreferRelative)
                {
                    _writer.WriteAttributeString(ResourceStringDecoder.GetString(508271026), ResourceStringDecoder.GetString(508513597), ResourceStringDecoder.GetString(508122118), ResourceStringDecoder.GetString(508277652));
                }
                // Filled and Stroked are written only when false, both with the same fixed value;
                // true writes nothing.
                if (!shapeType.Filled)
                {
                    _writer.WriteAttributeString(ResourceStringDecoder.GetString(508073674), ResourceStringDecoder.GetString(508087253));
                }
                if (!shapeType.Stroked)
                {
                    _writer.WriteAttributeString(ResourceStringDecoder.GetString(508073639), ResourceStringDecoder.GetString(508087253));
                }
                if (shapeType.Joins != ShapeType.JoinStyle.none)
                {
                    // When Joins is not none, it becomes a child element whose attribute holds the
                    // enum member's name from ToString.
                    _writer.WriteStartElement(ResourceStringDecoder.GetString(508269558), ResourceStringDecoder.GetString(508184863), ResourceStringDecoder.GetString(508122356));
                    _writer.WriteAttributeString(ResourceStringDecoder.GetString(508513554), shapeType.Joins.ToString());
                    _writer.WriteEndElement();

                }

                //formulas
                if (shapeType.Formulas != null && shapeType.Formulas.Count > 0)
                {
                    // The container is written only for a non-empty list, and each formula string
                    // becomes its own child in list order.
                    _writer.WriteStartElement(ResourceStringDecoder.GetString(508269558), ResourceStringDecoder.GetString(508087238), ResourceStringDecoder.GetString(508122356));

                    foreach (string ff in shapeType.Formulas)
                    {
                        _writer.WriteStartElement(ResourceStringDecoder.GetString(508269558), ResourceStringDecoder.GetString(508087253), ResourceStringDecoder.GetString(508122356));
                        _writer.WriteAttributeString(ResourceStringDecoder.GetString(508072974), ff);
                        _writer.WriteEndElement();
                    }
                    _writer.WriteEndElement();
                }

                // The path child is always written, even when none of its optional attributes
                // apply.
                _writer.WriteStartElement(ResourceStringDecoder.GetString(508269558), ResourceStringDecoder.GetString(508088881), ResourceStringDecoder.GetString(508122356));
                if (shapeType.ShapeConcentricFill)
                    _writer.WriteAttributeString(ResourceStringDecoder.GetString(508513762), ResourceStringDecoder.GetString(508277652));
                if (shapeType.Limo != null)
                    _writer.WriteAttributeString(ResourceStringDecoder.GetString(508513784), shapeType.Limo);
                if (shapeType.TextPath)
                    _writer.WriteAttributeString(ResourceStringDecoder.GetString(508513731), ResourceStringDecoder.GetString(508277652));
                // ConnectorLocations takes precedence. Both branches write an attribute with the
                // same name, which one element cannot hold twice, and when locations are present a
                // fixed value is used instead of ConnectorType.
                if (shapeType.ConnectorLocations != null)
                {
                    _writer.WriteAttributeString(ResourceStringDecoder.GetString(508271026), ResourceStringDecoder.GetString(508513748), ResourceStringDecoder.GetString(508122118), ResourceStringDecoder.GetString(508466902));
                    _writer.WriteAttributeString(ResourceStringDecoder.GetString(508271026), ResourceStringDecoder.GetString(508513702), ResourceStringDecoder.GetString(508122118), shapeType.ConnectorLocations);
                }
                else if(shapeType.ConnectorType != null)
                {
                    _writer.WriteAttributeString(ResourceStringDecoder.GetString(508271026), ResourceStringDecoder.GetString(508513748), ResourceStringDecoder.GetString(508122118), shapeType.ConnectorType);
                }
                if (shapeType.TextboxRectangle != null)
                    _writer.WriteAttributeString(ResourceStringDecoder.GetString(508513720), shapeType.TextboxRectangle);
                if (shapeType.ConnectorAngles != null)
                    _writer.WriteAttributeString(ResourceStringDecoder.GetString(508271026), ResourceStringDecoder.GetString(508513674), ResourceStringDecoder.GetString(508122118), shapeType.ConnectorAngles);
                if (!shapeType.ExtrusionOk)
                    _writer.WriteAttributeString(ResourceStringDecoder.GetString(508271026), ResourceStringDecoder.GetString(508513694), ResourceStringDecoder.GetString(508122118), ResourceStringDecoder.GetString(508087253));
                _writer.WriteEndElement();

                //lock requires a special treatment, it is an element
                if (shapeType.Lock.fUsefLockAspectRatio && shapeType.Lock.fLockAspectRatio)
                {
                    // Each lock flag counts only when its fUse companion flag is also set.
                    appendValueAttribute(_lock, null, ResourceStringDecoder.GetString(508513392), ResourceStringDecoder.GetString(508277652), null);
                }
                if (shapeType.Lock.fUsefLockText && shapeType.Lock.fLockText)
                {
                    // A locked text adds two attributes through separate appendValueAttribute
                    // calls; the first uses the same arguments as the constructor's call.
                    appendValueAttribute(_lock, ResourceStringDecoder.GetString(508269558), ResourceStringDecoder.GetString(508097941), ResourceStringDecoder.GetString(508095803), ResourceStringDecoder.GetString(508122356));
                    appendValueAttribute(_lock, null, ResourceStringDecoder.GetString(508182959), ResourceStringDecoder.GetString(508277652), null);
                }
                if (shapeType.LockShapeType)
                {
                    appendValueAttribute(_lock, null, ResourceStringDecoder.GetString(508087211), ResourceStringDecoder.GetString(508277652), null);
                }
                // _lock is written only when it holds more than one attribute, a count that
                // includes whatever the constructor's call left on it; WriteTo places it as a
                // child of the open element.
                if (_lock.Attributes.Count > 1)
                {
                    _lock.WriteTo(_writer);
                }

                // TextPath, already written as an attribute of the path child, also adds a
                // separate element here with fixed values.
                if (shapeType.TextPath)
                {
                    _writer.WriteStartElement(ResourceStringDecoder.GetString(508269558), ResourceStringDecoder.GetString(508208929), ResourceStringDecoder.GetString(508122356));
                    _writer.WriteAttributeString(ResourceStringDecoder.GetString(508188646), ResourceStringDecoder.GetString(508277652));

                    // The style value is built in a StringBuilder and written only when non-empty,
                    // which, given its single TextKerning entry, means only when TextKerning is
                    // set.
                    StringBuilder cp = new StringBuilder();

                    if (shapeType.TextKerning)
                        cp.Append(ResourceStringDecoder.GetString(508513346));
                    if (cp.Length > 0)
                        _writer.WriteAttributeString(ResourceStringDecoder.GetString(508172772), cp.ToString());
                    _writer.WriteAttributeString(ResourceStringDecoder.GetString(508513367), ResourceStringDecoder.GetString(508277652));
                    _writer.WriteEndElement();
                }

                if (shapeType.Handles != null && shapeType.Handles.Count > 0)
                {
                    // Each handle becomes a child that holds only its non-null properties, so a
                    // handle with none of them set still yields an empty element.
                    _writer.WriteStartElement(ResourceStringDecoder.GetString(508269558), ResourceStringDecoder.GetString(508513317), ResourceStringDecoder.GetString(508122356));
                    foreach (ShapeType.Handle h in shapeType.Handles)
                    {
                        _writer.WriteStartElement(ResourceStringDecoder.GetString(508269558), ResourceStringDecoder.GetString(508091538), ResourceStringDecoder.GetString(508122356));
                        if (h.position != null)
                        {
                            _writer.WriteAttributeString(ResourceStringDecoder.GetString(508190755), h.position);
                        }
                        if (h.switchHandle != null)
                        {
                            _writer.WriteAttributeString(ResourceStringDecoder.GetString(508513331), h.switchHandle);
                        }
                        if (h.xrange != null)
                        {
                            _writer.WriteAttributeString(ResourceStringDecoder.GetString(508513280), h.xrange);
                        }
                        if (h.yrange != null)
                        {
                            _writer.WriteAttributeString(ResourceStringDecoder.GetString(508513293), h.yrange);
                        }
                        if (h.polar != null)
                        {
                            _writer.WriteAttributeString(ResourceStringDecoder.GetString(508513306), h.polar);
                        }
                        if (h.radiusrange != null)
                        {
                            _writer.WriteAttributeString(ResourceStringDecoder.GetString(508513510), h.radiusrange);
                        }
                        _writer.WriteEndElement();
                    }
                    _writer.WriteEndElement();                 
                }

                // Closes the element opened at the start of this branch; it must remain the last
                // write inside the branch.
                _writer.WriteEndElement();
            }
            // Flush also runs for OvalType, pushing out anything buffered by earlier writes.
            _writer.Flush();
        }

        public static string GenerateTypeId(ShapeType shapeType)
        {
            // Starts from a fixed prefix and appends TypeCode's text; for example, a TypeCode that
            // prints as 202 gives the prefix followed by 202.
            StringBuilder sb = new StringBuilder(ResourceStringDecoder.GetString(508513528));
            sb.Append(shapeType.TypeCode);
            return sb.ToString();
        } 
    }
}
