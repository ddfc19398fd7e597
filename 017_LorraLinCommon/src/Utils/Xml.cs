using System;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace LorraLin.Common.Utils {
  public static class Xml {
    /// <summary>
    /// Cria um novo elemento no XML como filho do baseNode
    /// </summary>
    /// <param name="baseNode">Nó do XML onde ele será adicionado</param>
    /// <param name="path">nome do elemento a ser adicionado</param>
    public static XmlElement CreateNewElement( this XmlNode baseNode, string path ) {
      return CreateNewElement( baseNode.OwnerDocument, baseNode, path );
    }

    public static XmlElement CreateNewElement( this XmlNode baseNode, string path, string innerText ) {
      return CreateNewElement( baseNode.OwnerDocument, baseNode, path, innerText );
    }

    /// <summary>
    /// Cria um novo elemento no XML como filho do baseNode
    /// </summary>
    /// <param name="doc">Documento Xml onde estamos trabalhando</param>
    /// <param name="baseNode">Nó do XML onde ele será adicionado</param>
    /// <param name="path">nome do elemento a ser adicionado</param>
    public static XmlElement CreateNewElement( XmlDocument doc, XmlNode baseNode, string path ) {
      XmlElement new_node = doc.CreateElement( path );
      baseNode.AppendChild( new_node );
      return new_node;
    }

    public static XmlElement CreateNewElement( XmlDocument doc, XmlNode baseNode, string path, string innerText ) {
      XmlElement new_node = CreateNewElement( doc, baseNode, path );
      new_node.InnerText = innerText;
      return new_node;
    }

    public static T GetAttribute<T>( XmlNode node, string attributeName ) {
      if ( typeof( T ) == typeof( int ) ) {
        return ( T )( object )GetAttributeInt( node, attributeName, 0 );
      } else if ( typeof( T ) == typeof( string ) ) {
        return ( T )( object )GetAttributeText( node, attributeName );
      }
      // Only int and string are supported; any other T throws ArgumentException.
      throw new ArgumentException( string.Format( "Tipo inválido para em Xml.GetAttribute<{0}>:", typeof( T ).Name ) );
    }

    public static XmlAttribute GetAttribute( XmlNode node, string attributeName ) {
      return node.Attributes[attributeName];
    }

    public static string GetAttributeText( this XmlNode node, string attributeName ) {
      if ( node.Attributes == null ) {
        return null;
      }

      XmlAttribute answer = node.Attributes[attributeName];
      if ( answer != null ) {
        return answer.InnerText;
      }
      return null;
    }

    public static string GetAttributeText( XmlNode node, string subPath, string attributeName ) {
      XmlElement sub = GetElement( node, subPath );
      if ( sub == null ) {
        return null;
      }

      if ( sub.Attributes == null ) {
        return null;
      }

      XmlAttribute answer = sub.Attributes[attributeName];
      if ( answer != null ) {
        return answer.InnerText;
      }
      return null;
    }

    public static bool GetAttributeBool( this XmlNode node, string attributeName, bool defaultValue ) {
      if ( node.Attributes == null ) {
        return defaultValue;
      }

      XmlAttribute attribute = node.Attributes[attributeName];
      if ( attribute == null ) {
        return defaultValue;
      }

      // Matching ignores case, so "Y", "yes" and "TRUE" give true, false and true; "yes" falls to
      // the default because only y, true, n and false are recognised.
      switch ( attribute.InnerText.ToLower() ) {
        case "y":
        case "true":
          return true;
        case "n":
        case "false":
          return false;
        default:
          return defaultValue;
      }
    }

    public static bool SetAttributeText( this XmlNode node, string attributeName, string value ) {
      // node.Attributes is null for non-element nodes, so this method and GetAttributeInt throw
      // there, whereas GetAttributeText returns null.
      XmlAttribute attribute = node.Attributes[attributeName];
      if ( attribute == null ) {
        attribute = node.OwnerDocument.CreateAttribute( attributeName );
        node.Attributes.Append( attribute );
      }

      // The return value reports whether the text changed; a newly created attribute starts empty,
      // so setting it to "" returns false.
      bool changed = ( attribute.InnerText != value );
      attribute.InnerText = value;
      return changed;
    }

    public static void SetAttributeInt( XmlNode node, string attributeName, int value ) {
      SetAttributeText( node, attributeName, value.ToString( CultureInfo.InvariantCulture ) );
    }

    /// <summary>
    /// Lê o valor inteiro do atributo desse node correspondente ao nome attributeName
    /// </summary>
    /// <param name="node">nó correspondente ao objeto XML pesquisado</param>
    /// <param name="attributeName">nome do atributo que desejamos ler</param>
    /// <param name="defaultValue">valor default que será retornado caso nao seja encontrado ou não seja um inteiro</param>
    /// <returns>retorna o valor encontrado correspondente ao atributo do node entrado ou o valor default</returns>
    public static int GetAttributeInt( this XmlNode node, string attributeName, int defaultValue ) {
      XmlAttribute attribute = node.Attributes[attributeName];
      if ( attribute == null ) {
        return defaultValue;
      }

      int value;
      // Parsing uses the invariant culture to mirror SetAttributeInt; text such as "12.5" or "
      // 1e3" is not an integer, so the default is returned.
      if ( !int.TryParse( attribute.InnerText, NumberStyles.Integer, CultureInfo.InvariantCulture, out value ) ) {
        return defaultValue;
      }
      return value;
    }

    public static double GetAttributeDouble( XmlNode node, string attributeName, double defaultValue ) {
      string text = GetAttributeText( node, attributeName );
      if ( text == null ) {
        return defaultValue;
      }

      double value;
      if ( !double.TryParse( text, NumberStyles.Float, CultureInfo.InvariantCulture, out value ) ) {
        return defaultValue;
      }
      return value;
    }

    public static bool SetAttributeBool( this XmlNode node, string attributeName, bool value ) {
      string sState;
      if ( value ) {
        // Flags are written as "Y" or "N", which GetAttributeBool reads back; GetElementBool uses
        // bool.TryParse and would not accept them.
        sState = "Y";
      } else {
        sState = "N";
      }
      return SetAttributeText( node, attributeName, sState );
    }

    public static T GetAttributeEnum<T>( this XmlNode node, string attributeName, T defaultValue ) {
      string text = GetAttributeText( node, attributeName );
      if ( text == null ) {
        return defaultValue;
      }

      // Enum.Parse is case-sensitive here and throws on unknown names instead of returning the
      // default; only a missing attribute yields the default.
      return ( T )Enum.Parse( typeof( T ), text );
    }

    public static T GetAttributeEnum<T>( XmlNode node, string nodePath, string attributeName, T defaultValue ) {
      XmlNode subNode = GetElement( node, nodePath );
      if ( subNode == null ) {
        return defaultValue;
      }

      string text = GetAttributeText( subNode, attributeName );
      if ( text == null ) {
        return defaultValue;
      }

      return ( T )Enum.Parse( typeof( T ), text );
    }

    public static bool SetAttributeEnum<T>( this XmlNode node, string attributeName, T value ) {
      return SetAttributeText( node, attributeName, value.ToString() );
    }

    /// <summary>
    /// Cria um atributo no node do DOM correspondente ao XML inicial
    /// </summary>
    /// <param name="baseNode">node do DOM XML onde será escrito o novo atributo</param>
    /// <param name="name">nome daquilo que será criado</param>
    /// <param name="value">valor que será atribuido</param>
    /// <returns>retorna o atributo criado</returns>
    /// <example>
    /// <b>ANTES</b>
    /// <br></br>
    /// <br></br>
    /// <SAMP>&lt;?xml version=&quot;1.0&quot; encoding=&quot;iso-8859-1&quot;?&gt; 
    ///     &lt;purpose&gt;
    ///        &lt;manifest&gt;
    ///           &lt;latinObject xml:id=&quot;livro&quot;/&gt;
    ///        &lt;/manifest&gt;
    ///     &lt;/purpose&gt; </SAMP>
    /// <br></br>
    /// <b>METODO</b>
    /// <br></br>
    /// <br></br>
    /// <SAMP>CreateNewAttribute(manifestNode, &quot;xtype&quot;, &quot;filmVideo&quot;) </SAMP>
    /// <br></br>
    /// <br></br>
    /// <b>DEPOIS</b>
    /// <br></br>
    /// <br></br>
    /// <SAMP>&lt;?xml version=&quot;1.0&quot; encoding=&quot;iso-8859-1&quot;?&gt;
    ///     &lt;purpose&gt;
    ///        &lt;manifest xtype=&quot;filmVideo&quot;&gt;
    ///           &lt;latinObject xml:id=&quot;livro&quot;/&gt;
    ///         &lt;/manifest&gt;
    ///     &lt;/purpose&gt;</SAMP>
    /// </example>
    public static XmlAttribute CreateNewAttribute( XmlNode baseNode, string name, string value ) {
      XmlAttribute att = baseNode.OwnerDocument.CreateAttribute( name );
      att.InnerText = value;
      baseNode.Attributes.Append( att );
      return att;
    }

    public static XmlAttribute CreateNewAttribute( XmlDocument doc, XmlNode baseNode, string name, string value ) {
      XmlAttribute att = doc.CreateAttribute( name );
      att.InnerText = value;
      baseNode.Attributes.Append( att );
      return att;
    }

    /// <summary>
    /// Cria um novo atributo, caso o valor do atributo já exista ele simplesmente troca o valor
    /// </summary>
    /// <param name="node">Nó do XmlElement para qual iremos escrever o atributo</param>
    /// <param name="attributeName">Qual o atributo que será modificado/criado</param>
    /// <param name="value">Qual o novo valor do atributo (pode ser <b>int</b> ou <b>string</b>)</param>
    public static void SetAttributeObject( XmlNode node, string attributeName, object value ) {
      // A null value throws here, because GetType is called on it before the type check.
      if ( value.GetType() == typeof( int ) ) {
        SetAttributeInt( node, attributeName, ( int )value );
      } else {
        SetAttributeText( node, attributeName, ( string )value );
      }
    }

    /// <summary>
    /// Acha o elemento da arvore Xml correspondente ao path.
    /// </summary>
    /// <param name="doc">Documento XML onde devemos fazer a busca</param>
    /// <param name="path">endereco procurado</param>
    public static XmlElement GetElement( XmlDocument doc, string path ) {
      return GetElement( doc, doc, path );
    }

    /// <summary>
    /// Método para procurar um nó dado o relativo a um baseNode
    /// </summary>
    /// <param name="baseNode">Nó inicial onde serão derivadas as operações</param>
    /// <param name="path">path que será procurado</param>
    public static XmlElement GetElement( this XmlNode baseNode, string path ) {
      // This check comes first because the OwnerDocument lookup on the next line needs a non-null
      // baseNode.
      if ( baseNode == null ) {
        throw new NullReferenceException( string.Format( "baseNode can't be null when calling Xml.GetElement( '{0}' )", path ) );
      }
      return GetElement( baseNode.OwnerDocument, baseNode, path );
    }

    /// <summary>
    /// Método para procurar um nó dado o relativo a um baseNode
    /// </summary>
    public static XmlElement GetElement( XmlDocument doc, XmlNode baseNode, string path ) {
      if ( baseNode == null ) {
        throw new NullReferenceException( string.Format( "baseNode can't be null when calling Xml.GetElement( '{0}' )", path ) );
      }

      // Both '\' and '/' split the path and empty segments are dropped, so "a//b/" and "a\b" both
      // walk a then b; an empty path returns baseNode itself if it is an element.
      string[] els = path.Split( new char[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries );
      XmlNode node = baseNode;
      foreach ( string el in els ) {
        // The indexer returns only the first child element with that name, so among duplicate
        // siblings the first one always wins.
        XmlElement child = node[el];
        if ( child == null ) {
          return null;
        }
        node = child;
      }
      // With the document as base and an empty path, the result is null because XmlDocument is not
      // an XmlElement.
      return node as XmlElement;
    }

    /// <summary>
    /// Acha o elemento da arvore Xml correspondente ao path e retorna o seu texto.
    /// </summary>
    /// <param name="baseNode">Documento XML onde devemos fazer a busca</param>
    /// <param name="path">endereco procurado</param>
    public static string GetElementText( XmlNode baseNode, string path ) {
      XmlElement element = GetElement( baseNode, path );
      if ( element != null ) {
        return element.InnerText;
      }
      return null;
    }

    public static IList<string> GetElementTextList( XmlNode baseNode, string path, char separator ) {
      string text = GetElementText( baseNode, path );
      if ( text == null ) {
        return null;
      }
      // An empty element yields a list with one empty string, not an empty list.
      return text.Split( separator ).ToList();
    }

    public static IList<T> GetElementTextList<T>( XmlNode baseNode, string path, char separator ) {
      XmlElement element = GetElement( baseNode, path );
      if ( element == null ) {
        return null;
      }

      // Each piece must be an enum name or number of T; an empty element throws because "" cannot
      // be parsed.
      string[] data = element.InnerText.Split( separator );
      List<T> list = new List<T>( data.Length );
      foreach ( string sItem in data ) {
        list.Add( ( T )Enum.Parse( typeof( T ), sItem ) );
      }
      return list;
    }

    /// <summary>
    /// Acha o elemento da arvore Xml correspondente ao path e escreve o texto value
    /// sobrescrevendo o texto antigo caso ele exista.
    /// </summary>
    /// <param name="baseNode">Documento XML onde devemos fazer a busca</param>
    /// <param name="path">endereco onde queremos escrever</param>
    /// <param name="value">texto que será escrito no elemento</param>
    public static void SetElementText( this XmlNode baseNode, string path, string value ) {
      XmlElement element = GetOrCreateElement( baseNode, path );
      element.InnerText = value;
    }

    public static void SetElementTextList( XmlNode baseNode, string path, IEnumerable<string> values, char separator ) {
      string text = Print.PrintEnumerable( values, separator );
      SetElementText( baseNode, path, text );
    }

    public static void SetElementTextList<T>( XmlNode baseNode, string path, IEnumerable<T> values, char separator ) {
      // A null sequence removes the element through RemoveElement, which matches only a single
      // direct child name, so a multi-segment path is not removed.
      if ( values == null ) {
        RemoveElement( baseNode, path );
        return;
      }
      string text = Print.PrintEnumerable( values, separator );
      XmlElement element = GetOrCreateElement( baseNode, path );
      element.InnerText = text;
    }

    public static int GetElementInt( XmlNode baseNode, string path, int defaultValue ) {
      string text = GetElementText( baseNode, path );
      if ( text == null ) {
        return defaultValue;
      }

      int result;
      // This parse uses the current culture, unlike the attribute readers, so element numbers may
      // read differently across locales.
      if ( int.TryParse( text, out result ) ) {
        return result;
      } else {
        return defaultValue;
      }
    }

    public static bool GetElementBool( XmlNode baseNode, string path, bool defaultValue ) {
      string text = GetElementText( baseNode, path );
      if ( text == null ) {
        return defaultValue;
      }

      bool result;
      if ( bool.TryParse( text, out result ) ) {
        return result;
      } else {
        return defaultValue;
      }
    }

    public static void SetElementBool( XmlNode baseNode, string path, bool value ) {
      // bool.ToString writes "True" or "False", which GetElementBool reads back.
      SetElementText( baseNode, path, value.ToString() );
    }

    public static XmlElement GetOrCreateElement( XmlDocument doc, string path ) {
      return GetOrCreateElement( doc, doc, path );
    }

    public static XmlElement GetOrCreateElement( XmlDocument doc, XmlNode baseNode, string path ) {
      string[] els = path.Split( new char[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries );
      XmlNode node = baseNode;
      foreach ( string el in els ) {
        XmlElement child = node[el];
        if ( child == null ) {
          child = doc.CreateElement( el );
          node.AppendChild( child );
        }

        node = child;
      }
      return node as XmlElement;
    }

    public static XmlElement GetOrCreateElement( this XmlNode baseNode, string path ) {
      return GetOrCreateElement( baseNode.OwnerDocument, baseNode, path );
    }

    public static XmlElement CreateElement( XmlNode baseNode, string path ) {
      // Unlike GetOrCreateElement, the last segment is always appended as a new element even when
      // one already exists, so repeated calls add siblings; intermediate segments reuse the first
      // match by Name.
      string[] els = path.Split( new char[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries );
      XmlNode node = baseNode;
      for ( int i = 0; i < els.Length; i++ ) {
        string el = els[i];
        XmlElement child = null;
        if ( i == els.Length - 1 ) {
          // The document is taken from baseNode.OwnerDocument, so baseNode cannot be an
          // XmlDocument here, whose OwnerDocument is null.
          child = baseNode.OwnerDocument.CreateElement( el );
          node.AppendChild( child );
        } else {
          bool foundIt = false;
          foreach ( XmlNode childNode in node.ChildNodes ) {
            if ( childNode.Name == el ) {
              foundIt = true;
              child = ( XmlElement )childNode;
              break;
            }
          }

          if ( !foundIt ) {
            child = baseNode.OwnerDocument.CreateElement( el );
            node.AppendChild( child );
          }
        }

        node = child;
      }
      return node as XmlElement;
    }

    public static bool RemoveElement( XmlNode baseNode, string path ) {
      // path is compared with each direct child's Name as a whole string, not split into segments,
      // so "a/b" matches no child; only the first match is removed.
      try {
        for ( int i = 0; i < baseNode.ChildNodes.Count; i++ ) {
          XmlNode child = baseNode.ChildNodes[i];
          if ( child.Name == path ) {
            baseNode.RemoveChild( child );
            return true;
          }
        }
      } catch ( Exception ) {
        return false;
      }
      return false;
    }

    public static bool MoveElement( XmlDocument doc, string srcPath, string dstPath ) {
      XmlElement srcNode = GetElement( doc, srcPath );
      if ( srcNode == null ) {
        return false;
      }
      XmlElement dSTnODE = GetOrCreateElement( doc, dstPath );
      // The destination is created before the source is detached; if dstPath lies inside srcPath,
      // the destination is created under the source, and appending the source to its own
      // descendant throws.
      srcNode.ParentNode.RemoveChild( srcNode );
      dSTnODE.AppendChild( srcNode );
      return true;
    }

    public static bool RenameElement( XmlDocument doc, string srcPath, string dstPath ) {
      XmlElement srcNode = GetElement( doc, srcPath );
      if ( srcNode == null ) {
        return false;
      }
      // Children are copied to a list first because removing them from the live ChildNodes would
      // skip entries while iterating; the source's attributes are not carried over.
      List<XmlNode> childs = srcNode.ChildNodes.Cast<XmlNode>().ToList();
      XmlElement dSTnODE = GetOrCreateElement( doc, dstPath );
      foreach ( XmlNode child in childs ) {
        srcNode.RemoveChild( child );
        dSTnODE.AppendChild( child );
      }
      // The emptied source element is removed last, after all children have moved to the
      // destination.
      srcNode.ParentNode.RemoveChild( srcNode );
      return true;
    }

    #region RemoveAttribute - Removendo atributo em XML
    /// <summary>
    /// Método que remove um atributo do elemento passado
    /// </summary>
    /// <param name="baseNode">Elemento XML</param>
    /// <param name="path">nome do atributo que será removido</param>
    /// <returns>true se a remoção não falhar; false caso contrário;</returns>
    public static bool RemoveAttribute( XmlElement baseNode, string path ) {
      try {
        baseNode.RemoveAttribute( path );
      } catch ( Exception ) {
        return false;
      }
      return true;
    }
    #endregion

    #region ToXml - Criando elemento XML
    /// <summary>
    /// Escreve lista de Elementos no XML
    /// </summary>
    /// <param name="elem">Nó do XML onde os elementos serão adicionados</param>
    /// <param name="elemTitle">título que será utilizado para os elementos</param>
    /// <param name="list">Lista de elementos</param>
    public static void ToXml<T>( XmlElement elem, string elemTitle, IEnumerable<T> list ) {
      ToXml( elem.OwnerDocument, elem, elemTitle, list );
    }

    /// <summary>
    /// Escreve lista de Elementos no XML
    /// </summary>
    /// <param name="doc">Documento XML onde serão gerados os elementos</param>
    /// <param name="elem">Nó do XML onde os elementos serão adicionados</param>
    /// <param name="elemTitle">título que será utilizado para os elementos</param>
    /// <param name="list">Lista de elementos</param>
    public static void ToXml<T>( XmlDocument doc, XmlElement elem, string elemTitle, IEnumerable<T> list ) {
      foreach ( T elemValue in list ) {
        XmlElement xmlElemValue = doc.CreateElement( elemTitle );
        xmlElemValue.InnerText = elemValue.ToString();
        elem.AppendChild( xmlElemValue );
      }
    }
    #endregion

    public static void SetAttributeArray( XmlElement nodeElem, string attributeName, ICollection<int> list ) {
      // An empty list removes the attribute instead of writing an empty string, so reading it back
      // with GetAttributeIntList gives an empty list, not a failed parse.
      if ( list.Count != 0 ) {
        SetAttributeText( nodeElem, attributeName, Print.PrintEnumerable( list, ";" ) );
      } else {
        nodeElem.Attributes.RemoveNamedItem( attributeName );
      }
    }

    public static void SetElementArray<T0, T1>( XmlElement baseNode, string path, string elemName, string attributeName0, string attributeName1, ICollection<KeyValuePair<T0, T1>> list ) {
      XmlElement container = GetOrCreateElement( baseNode, path );
      // RemoveAll clears attributes as well as children of the container before the pairs are
      // written again.
      container.RemoveAll();

      foreach ( KeyValuePair<T0, T1> data in list ) {
        XmlElement elem = baseNode.OwnerDocument.CreateElement( elemName );
        // SetAttributeObject writes an int through the invariant culture and casts anything else
        // to string, so key and value types other than int or string throw InvalidCastException.
        SetAttributeObject( elem, attributeName0, data.Key );
        SetAttributeObject( elem, attributeName1, data.Value );
        container.AppendChild( elem );
      }
    }

    public static List<KeyValuePair<T0, T1>> GetElementArray<T0, T1>( XmlElement baseNode, string path, string elemName, string attributeName0, string attributeName1 ) {
      List<KeyValuePair<T0, T1>> rst = new List<KeyValuePair<T0, T1>>();

      XmlElement node = GetElement( baseNode, path );
      if ( node == null ) {
        return rst;
      }

      foreach ( XmlNode elem in node.ChildNodes ) {
        if ( elem.NodeType != XmlNodeType.Element || elem.Name != elemName ) {
          continue;
        }
        // Only child elements named elemName are read; GetAttribute<T> supports only int
        // and string, and a missing int attribute becomes 0.
        rst.Add( new KeyValuePair<T0, T1>( GetAttribute<T0>( elem, attributeName0 ), GetAttribute<T1>( elem, attributeName1 ) ) );
      }

      return rst;
    }

    public static List<int> GetAttributeIntList( XmlNode nodeElem, string attributeName ) {
      string attribText = GetAttributeText( nodeElem, attributeName );
      if ( attribText == null ) {
        return new List<int>();
      }
      string[] listString = attribText.Split( ';' );
      var list = new List<int>( listString.Length );

      for ( int i = 0; i < listString.Length; i++ ) {
        int value;
        if ( int.TryParse( listString[i], out value ) ) {
          list.Add( value );
        } else {
          // A single bad entry makes the whole result null, while a missing attribute gives an
          // empty list; for example "1;x;3" yields null and "1;2" yields [1, 2].
          return null;
        }
      }

      return list;
    }

    public static void RemoveChildrenWithNodeType( XmlNode xmlNode, XmlNodeType xmlNodeType ) {
      // The loop walks backwards so that removing a child does not shift the indexes still to be
      // visited.
      for ( int i = xmlNode.ChildNodes.Count - 1; i >= 0; i-- ) {
        XmlNode child = xmlNode.ChildNodes[i];
        if ( child.NodeType == xmlNodeType ) {
          xmlNode.RemoveChild( child );
        }
      }
    }
  }
}
