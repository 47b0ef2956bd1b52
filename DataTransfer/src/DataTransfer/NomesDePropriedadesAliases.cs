namespace DataTransfer
{
    // The other names under which the DTOs name their properties: the property-name constants and
    // the shared change arguments, each joined to its one implementation.
    internal class NomesDePropriedades : global::Constants.PropsName { }
    internal class PropertyNames : global::Constants.PropsName { }
    internal class TitulosDasPropriedades : global::Constants.PropsName { }
    internal class NomesDasPropriedades : global::Constants.PropsName { }
    internal class Prop : global::Constants.PropsName { }
    internal class PropertyKeys : global::Constants.PropsName { }
    internal class Cnst : global::Constants.PropsName { }
    internal class Propriedade : global::Constants.PropsName { }
    internal class DTClasse : global::Constants.PropsName { }
    internal class CampoTabela : global::Constants.PropsName { }
    internal class Dado : global::Constants.PropsName { }
    internal class ContabilistaPropriedades : global::Constants.PropsName { }
    internal class Field : global::Constants.PropsName { }
    internal class CamposDTO : global::Constants.PropsName { }
    internal class IDTOProperties : global::Constants.PropsName { }
    internal class PropriedadeDTO : global::Constants.PropsName { }
    internal class Propriedades : global::Constants.PropsName { }
    internal class EventArgsCache : PropertyChangedEventArgsCache { }
    internal class __PropertyChanged : PropertyChangedEventArgsCache { }
    internal class KeyHolder : PropertyChangedEventArgsCache { }
    internal class PropertyChangedArgs : PropertyChangedEventArgsCache { }
    internal class Campos : PropertyChangedEventArgsCache { }
    internal class ArgumentosDePropriedades : PropertyChangedEventArgsCache { }
    internal class __propName : PropertyChangedEventArgsCache { }
}
