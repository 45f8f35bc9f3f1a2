using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.MonitorSAT
{

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class MonitorSAT
    {

        private MonitorSATConfiguracion configuracionField;

        private List<MonitorSATProyecto> proyectosField;

        private List<MonitorSATEnEsperaDeDescarga> esperandoDescargaField;

        private List<MonitorSATDescargando> descargandoField;

        private List<MonitorSATEnEsperaDeImportacion> esperandoImportacionField;

        private List<MonitorSATImportando> importandoField;

        /// <remarks/>
        public MonitorSATConfiguracion Configuracion
        {
            get
            {
                return configuracionField;
            }
            set
            {
                configuracionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Proyecto", IsNullable = false)]
        public List<MonitorSATProyecto> Proyectos
        {
            get
            {
                return proyectosField;
            }
            set
            {
                proyectosField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("EnEsperaDescarga", IsNullable = false)]
        public List<MonitorSATEnEsperaDeDescarga> EnEsperaDescarga
        {
            get
            {
                return esperandoDescargaField;
            }
            set
            {
                esperandoDescargaField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Descargando", IsNullable = false)]
        public List<MonitorSATDescargando> Descargando
        {
            get
            {
                return descargandoField;
            }
            set
            {
                descargandoField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("EnEsperaImportacion", IsNullable = false)]
        public List<MonitorSATEnEsperaDeImportacion> EnEsperaImportacion
        {
            get
            {
                return esperandoImportacionField;
            }
            set
            {
                esperandoImportacionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Importando", IsNullable = false)]
        public List<MonitorSATImportando> Importando
        {
            get
            {
                return importandoField;
            }
            set
            {
                importandoField = value;
            }
        }

        public MonitorSAT()
        {
            if (Configuracion == null)
                Configuracion = new MonitorSATConfiguracion()
                {
                    Frecuencia = 0, DescargasSimultaneas = 1, ImportacionesSimultaneas = 1, ImportacionesPorEmpresa = 1
                };
        }

        #region Serialize/Deserialize

        #region Properties
        
        /// <summary>
        /// Gets or sets the serializer.
        /// </summary>
        private static XmlSerializer sSerializer;

        /// <summary>
        /// Obtiene el serializador, creándolo la primera vez que se usa.
        /// </summary>
        private static XmlSerializer Serializer
        {
            get
            {
                if (sSerializer == null)
                    sSerializer = new XmlSerializer(typeof(MonitorSAT));
                return sSerializer;
            }
        }

        #endregion

        //-------------------------------------//
        //                METODOS              //
        //-------------------------------------//

        #region Serialize

        /// <summary>
        /// Serializa un objeto, y lo regresa en forma de cadena.
        /// </summary>
        /// <param name="encoding">Codificación para escritura del string.</param>
        /// <returns>Cadena (string) que contiene el documento Xml.</returns>
        public virtual string Serialize(Encoding encoding)
        {
            StreamReader streamReader = null;
            MemoryStream memoryStream = null;

            try
            {
                memoryStream = new MemoryStream();
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings {Encoding = encoding};

                XmlWriter xmlWriter = XmlWriter.Create(memoryStream, xmlWriterSettings);

                // Serializa el objeto, y lo escribe en el flujo de memoria
                Serializer.Serialize(xmlWriter, this);

                memoryStream.Seek(0, SeekOrigin.Begin);
                streamReader = new StreamReader(memoryStream, encoding);

                return streamReader.ReadToEnd();
            }
            finally
            {
                streamReader?.Dispose();

                memoryStream?.Dispose();
            }
        }

        /// <summary>
        /// Serializa un objeto con codificación UTF8, y lo regresa en forma de cadena.
        /// </summary>
        /// <returns>Cadena (string) que contiene el documento Xml.</returns>
        public virtual string Serialize()
        {
            return Serialize(System.Text.Encoding.UTF8);
        }

        public static bool Deserialize(string xml, ref MonitorSAT obj, ref System.Exception exception)
        {
            exception = null;
            obj = null;

            try
            {
                obj = Deserialize(xml);
                return true;
            }
            catch (System.Exception e)
            {
                exception = e;
                return false;
            }
        }

        public static bool Deserialize(string xml, ref MonitorSAT obj)
        {
            System.Exception exception = null;

            return Deserialize(xml, ref obj, ref exception);
        }

        /// <summary>
        /// Deserialización de string en un objeto tipo MonitorSAT.
        /// </summary>
        /// <param name="xml">String del objeto.</param>
        /// <returns>Objeto.</returns>
        public static MonitorSAT Deserialize(string xml)
        {
            StringReader stringReader = null;

            try
            {
                stringReader = new StringReader(xml);

                return (MonitorSAT)Serializer.Deserialize(
                        XmlReader.Create(stringReader));
            }
            finally
            {
                stringReader?.Dispose();
            }

        }

        #endregion

        #region SaveToFile

        /// <summary>
        /// Guarda el contenido del documento Xml, en un archivo.
        /// </summary>
        /// <param name="fileName">Ruta del archivo xml a escribir.</param>
        /// <param name="encoding">Codificación para escritura del string.</param>
        /// <param name="exception">En caso de error, devuelve el objeto de excepción.</param>
        /// <returns>True si tuvo éxito.</returns>
        public virtual bool SaveToFile(string fileName, System.Text.Encoding encoding, ref System.Exception exception)
        {
            exception = null;

            try
            {
                SaveToFile(fileName, encoding);

                return true;
            }
            catch (System.Exception e)
            {
                exception = e;

                return false;
            }
        }

        /// <summary>
        /// Guarda el contenido del documento Xml, en un archivo.
        /// </summary>
        /// <param name="fileName">Ruta del archivo xml a escribir.</param>
        /// <param name="exception">En caso de error, devuelve el objeto de excepción.</param>
        /// <returns>True si tuvo éxito.</returns>
        public virtual bool SaveToFile(string fileName, ref System.Exception exception)
        {
            return SaveToFile(fileName, System.Text.Encoding.UTF8, ref exception);
        }

        /// <summary>
        /// Guarda el contenido del documento Xml, en un archivo.
        /// </summary>
        /// <param name="fileName">Ruta del archivo xml a escribir.</param>
        public virtual void SaveToFile(string fileName)
        {
            SaveToFile(fileName, System.Text.Encoding.UTF8);
        }

        /// <summary>
        /// Guarda el contenido del documento Xml, en un archivo.
        /// </summary>
        /// <param name="fileName">Ruta del archivo xml a escribir.</param>
        /// <param name="encoding">Codificación para escritura del string.</param>
        public virtual void SaveToFile(string fileName, System.Text.Encoding encoding)
        {
            StreamWriter streamWriter = null;

            try
            {
                string vXmlString = Serialize(encoding);

                streamWriter = new StreamWriter(fileName, false, encoding);
                streamWriter.WriteLine(vXmlString);
                streamWriter.Close();
            }
            finally
            {
                streamWriter?.Dispose();
            }
        }

        #endregion

        #region LoadFromFile

        /// <summary>
        /// Crea un objeto, a partir del contenido de un documento xml.
        /// </summary>
        /// <param name="fileName">Ruta del archivo xml a leer.</param>
        /// <param name="encoding">Codificación para lectura del string.</param>
        /// <param name="obj">Objeto que se creará.</param>
        /// <param name="exception">En caso de error, devuelve el objeto de excepción.</param>
        /// <returns>True si tuvo éxito.</returns>
        public static bool LoadFromFile(string fileName, System.Text.Encoding encoding, ref MonitorSAT obj, ref System.Exception exception)
        {
            exception = null;
            obj = null;

            try
            {
                obj = LoadFromFile(fileName, encoding);

                return true;
            }
            catch (System.Exception e)
            {
                exception = e;

                return false;
            }
        }

        /// <summary>
        /// Crea un objeto, a partir del contenido de un documento xml.
        /// </summary>
        /// <param name="fileName">Ruta del archivo xml a leer.</param>
        /// <param name="obj">Objeto que se creará.</param>
        /// <param name="exception">En caso de error, devuelve el objeto de excepción.</param>
        /// <returns>True si tuvo éxito.</returns>
        public static bool LoadFromFile(string fileName, ref MonitorSAT obj, ref System.Exception exception)
        {
            return LoadFromFile(fileName, System.Text.Encoding.UTF8, ref obj, ref exception);
        }

        /// <summary>
        /// Crea un objeto, a partir del contenido de un documento xml.
        /// </summary>
        /// <param name="fileName">Ruta del archivo xml a leer.</param>
        /// <param name="obj">Objeto que se creará.</param>
        /// <returns>True si tuvo éxito.</returns>
        public static bool LoadFromFile(string fileName, ref MonitorSAT obj)
        {
            System.Exception exception = null;
            return LoadFromFile(fileName, ref obj, ref exception);
        }

        /// <summary>
        /// Crea un objeto, a partir del contenido de un documento xml.
        /// </summary>
        /// <param name="fileName">Ruta del archivo xml a leer.</param>
        /// <returns>Objeto que se creará.</returns>
        public static MonitorSAT LoadFromFile(string fileName)
        {
            return LoadFromFile(fileName, System.Text.Encoding.UTF8);
        }

        /// <summary>
        /// Crea un objeto, a partir del contenido de un documento xml.
        /// </summary>
        /// <param name="fileName">Ruta del archivo xml a leer.</param>
        /// <param name="encoding">Codificación para lectura del string.</param>
        /// <returns>Objeto que se creará.</returns>
        public static MonitorSAT LoadFromFile(string fileName, System.Text.Encoding encoding)
        {
            FileStream file = null;
            StreamReader sr = null;
            try
            {
                file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(file, encoding);

                string xmlString = sr.ReadToEnd();

                sr.Close();
                file.Close();

                return Deserialize(xmlString);
            }
            finally
            {
                file?.Dispose();
                sr?.Dispose();
            }
        }

        #endregion

        #endregion

    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class MonitorSATConfiguracion
    {

        private int frecuenciaField;

        private int descargasSimultaneasField;

        private int importacionesSimultaneasField;

        private int importacionesPorEmpresaField;

        private int horasDeVidaField;

        /// <remarks/>
        public int Frecuencia
        {
            get
            {
                return frecuenciaField;
            }
            set
            {
                frecuenciaField = value;
            }
        }

        /// <remarks/>
        public int DescargasSimultaneas
        {
            get
            {
                return descargasSimultaneasField;
            }
            set
            {
                descargasSimultaneasField = value;
            }
        }

        /// <remarks/>
        public int ImportacionesSimultaneas
        {
            get
            {
                return importacionesSimultaneasField;
            }
            set
            {
                importacionesSimultaneasField = value;
            }
        }

        /// <remarks/>
        public int ImportacionesPorEmpresa
        {
            get
            {
                return importacionesPorEmpresaField;
            }
            set
            {
                importacionesPorEmpresaField = value;
            }
        }

        /// <remarks/>
        public int HorasDeVida
        {
            get
            {
                return horasDeVidaField;
            }
            set
            {
                horasDeVidaField = value;
            }
        }
    }
}
