using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Web;
using System.Web.Caching;
using System.Web.UI;
using System.Web.UI.WebControls;
using ILOG.Views.Internal;
using Image = System.Drawing.Image;

namespace ILOG.Views.Web.UI
{
    /// <summary>
    /// The base of web controls drawn as an image. Each render draws the control into Image
    /// (GenerateImageURL), keeps the PNG in the application cache and writes an &lt;img&gt;
    /// whose URL is the page itself with the image key; the page serves the image when asked
    /// for that key. An image map gives tooltip areas, and a click on an interactive control
    /// posts back its coordinates, which reach OnClick. Properties marked with
    /// ViewStateProperty are kept in the view state.
    /// </summary>
    public abstract class ImageControl : WebControl, IPostBackEventHandler
    {
        /// <summary>
        /// The query string key under which a page serves a generated image.
        /// </summary>
        public const string ImageKey = "ILOGImage";

        private Image _image;
        private string _imageUrl;

        protected ImageControl()
            : base(HtmlTextWriterTag.Img)
        {
        }

        /// <summary>
        /// The image rendered by the control, set by GenerateImageURL.
        /// </summary>
        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image Image
        {
            get { return _image; }
            set { _image = value; }
        }

        /// <summary>
        /// The color that transparent parts of the image are laid on.
        /// </summary>
        [ViewStateProperty,
         Category("Colors"),
         DefaultValue(typeof(Color), ""),
         Description("The color behind the image.")]
        public virtual Color BackgroundColor
        {
            get
            {
                object color = ViewState["BackgroundColor"];
                return color == null ? Color.Empty : (Color)color;
            }
            set { ViewState["BackgroundColor"] = value; }
        }

        /// <summary>
        /// Whether a click on the image posts back to OnClick.
        /// </summary>
        protected virtual bool IsInteractive
        {
            get { return false; }
        }

        /// <summary>
        /// Occurs when the image is clicked.
        /// </summary>
        public event ImageClickEventHandler Click;

        protected virtual void OnClick(ImageClickEventArgs e)
        {
            if (Click != null)
                Click(this, e);
        }

        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            string[] xy = eventArgument.Split(',');
            OnClick(new ImageClickEventArgs(int.Parse(xy[0], CultureInfo.InvariantCulture),
                int.Parse(xy[1], CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Stores Image as PNG in the application cache and sets the URL that serves it.
        /// Subclasses draw their control into Image and then call this method.
        /// </summary>
        protected virtual void GenerateImageURL()
        {
            _imageUrl = null;
            if (_image == null)
                return;
            Image image = _image;
            if (!BackgroundColor.IsEmpty)
            {
                image = new Bitmap(_image.Width, _image.Height);
                using (Graphics g = Graphics.FromImage(image))
                {
                    g.Clear(BackgroundColor);
                    g.DrawImage(_image, 0, 0, _image.Width, _image.Height);
                }
            }
            byte[] png;
            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                png = stream.ToArray();
            }
            if (image != _image)
                image.Dispose();
            string key = Guid.NewGuid().ToString("N");
            HttpRuntime.Cache.Insert(CacheKey(key), png, null, Cache.NoAbsoluteExpiration, TimeSpan.FromMinutes(5));
            string path = Page != null ? Page.Request.Path : string.Empty;
            _imageUrl = path + "?" + ImageKey + "=" + key;
        }

        private static string CacheKey(string key)
        {
            return typeof(ImageControl).FullName + ":" + key;
        }

        /// <summary>
        /// Serves a generated image when the request asks for one, ending the request.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            HttpContext context = HttpContext.Current;
            string key = context == null ? null : context.Request.QueryString[ImageKey];
            if (key == null)
                return;
            byte[] png = HttpRuntime.Cache[CacheKey(key)] as byte[];
            HttpResponse response = context.Response;
            response.Clear();
            if (png == null)
                response.StatusCode = 404;
            else
            {
                response.ContentType = "image/png";
                response.BinaryWrite(png);
            }
            response.End();
        }

        /// <summary>
        /// Writes the image map and returns its name, or null when there is none.
        /// </summary>
        protected virtual string RenderImageMap(HtmlTextWriter writer)
        {
            string name = ClientID + "_map";
            writer.AddAttribute(HtmlTextWriterAttribute.Name, name);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, name);
            writer.RenderBeginTag(HtmlTextWriterTag.Map);
            RenderImageMapAreas(writer);
            writer.RenderEndTag();
            return name;
        }

        /// <summary>
        /// Writes the areas of the image map; a control without tooltips has none.
        /// </summary>
        protected virtual void RenderImageMapAreas(HtmlTextWriter writer)
        {
        }

        /// <summary>
        /// Writes a rectangular area showing a tooltip, linked to href when one is given. On an
        /// interactive control a click on the area posts back like a click on the image.
        /// </summary>
        protected internal void AddToolTipMapArea(HtmlTextWriter writer, Rectangle area, string tooltip, string href)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Shape, "rect");
            writer.AddAttribute(HtmlTextWriterAttribute.Coords, string.Format(CultureInfo.InvariantCulture,
                "{0},{1},{2},{3}", area.Left, area.Top, area.Right, area.Bottom));
            writer.AddAttribute(HtmlTextWriterAttribute.Title, tooltip);
            writer.AddAttribute(HtmlTextWriterAttribute.Alt, tooltip);
            if (href != null)
                writer.AddAttribute(HtmlTextWriterAttribute.Href, href);
            else if (ClickScript != null)
                writer.AddAttribute(HtmlTextWriterAttribute.Onclick, ClickScript);
            writer.RenderBeginTag(HtmlTextWriterTag.Area);
            writer.RenderEndTag();
        }

        // Posts back the click's position in the image as "x,y".
        private string ClickScript
        {
            get
            {
                if (!IsInteractive || Page == null)
                    return null;
                // Registers the __doPostBack script with the page.
                Page.ClientScript.GetPostBackEventReference(this, string.Empty);
                return "var r=document.getElementById('" + ClientID + "').getBoundingClientRect();" +
                    "__doPostBack('" + UniqueID + "',Math.round(event.clientX-r.left)+','+" +
                    "Math.round(event.clientY-r.top));return false;";
            }
        }

        private string _mapName;

        protected override void Render(HtmlTextWriter writer)
        {
            GenerateImageURL();
            _mapName = RenderImageMap(writer);
            base.Render(writer);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            if (_imageUrl != null)
                writer.AddAttribute(HtmlTextWriterAttribute.Src, _imageUrl);
            writer.AddAttribute(HtmlTextWriterAttribute.Alt, string.Empty);
            if (_mapName != null)
                writer.AddAttribute("usemap", "#" + _mapName);
            if (ClickScript != null)
                writer.AddAttribute(HtmlTextWriterAttribute.Onclick, ClickScript);
        }

        /// <summary>
        /// Removes from the properties to keep (names to PropertyDescriptors) those that must
        /// not go into the view state. A read-only property is kept only when it is a list,
        /// whose items are restored in place.
        /// </summary>
        protected virtual void FilterViewStateProperties(IDictionary properties)
        {
            ArrayList names = new ArrayList(properties.Keys);
            foreach (string name in names)
            {
                PropertyDescriptor property = (PropertyDescriptor)properties[name];
                if (property.IsReadOnly && !typeof(IList).IsAssignableFrom(property.PropertyType))
                    properties.Remove(name);
            }
        }

        private IDictionary GetViewStateProperties()
        {
            IDictionary properties = new Hashtable();
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(this))
            {
                if (property.Attributes[typeof(ViewStatePropertyAttribute)] != null)
                    properties[property.Name] = property;
            }
            FilterViewStateProperties(properties);
            return properties;
        }

        // The converter a ViewStateProperty attribute names, or null.
        private static TypeConverter GetViewStateConverter(PropertyDescriptor property, out Type persisted)
        {
            ViewStatePropertyAttribute attribute =
                (ViewStatePropertyAttribute)property.Attributes[typeof(ViewStatePropertyAttribute)];
            persisted = attribute.PersistedType;
            return attribute.Converter == null ? null : (TypeConverter)Activator.CreateInstance(attribute.Converter);
        }

        // A value goes through the attribute's converter, or is kept as its own converter's
        // invariant text when that goes to text and back.
        private static object ToViewState(PropertyDescriptor property, object value)
        {
            Type persisted;
            TypeConverter converter = GetViewStateConverter(property, out persisted);
            if (converter != null)
                return converter.ConvertTo(null, CultureInfo.InvariantCulture, value, persisted);
            if (value != null && property.Converter.CanConvertTo(typeof(string)) &&
                property.Converter.CanConvertFrom(typeof(string)))
                return property.Converter.ConvertToInvariantString(value);
            return value;
        }

        private static object FromViewState(PropertyDescriptor property, object state)
        {
            Type persisted;
            TypeConverter converter = GetViewStateConverter(property, out persisted);
            if (converter != null)
                return converter.ConvertFrom(null, CultureInfo.InvariantCulture, state);
            if (state is string && property.PropertyType != typeof(string))
                return property.Converter.ConvertFromInvariantString((string)state);
            return state;
        }

        protected override object SaveViewState()
        {
            Hashtable values = new Hashtable();
            foreach (PropertyDescriptor property in GetViewStateProperties().Values)
                values[property.Name] = ToViewState(property, property.GetValue(this));
            return new Pair(base.SaveViewState(), values);
        }

        protected override void LoadViewState(object savedState)
        {
            Pair state = savedState as Pair;
            if (state == null)
            {
                base.LoadViewState(savedState);
                return;
            }
            base.LoadViewState(state.First);
            Hashtable values = state.Second as Hashtable;
            if (values == null)
                return;
            IDictionary properties = GetViewStateProperties();
            foreach (DictionaryEntry entry in values)
            {
                PropertyDescriptor property = (PropertyDescriptor)properties[entry.Key];
                if (property == null)
                    continue;
                object value = FromViewState(property, entry.Value);
                if (property.IsReadOnly)
                {
                    IList list = (IList)property.GetValue(this);
                    list.Clear();
                    foreach (object item in (ICollection)value)
                        list.Add(item);
                }
                else
                    property.SetValue(this, value);
            }
        }
    }
}
