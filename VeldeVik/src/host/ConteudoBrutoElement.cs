using System;
using System.ServiceModel.Configuration;

namespace VeldeVik.host
{
    /// <summary>
    /// The &lt;conteudoBruto /&gt; element of App.config's endpoint behaviours (registered under
    /// extensions/behaviorExtensions): gives the ConteudoBruto behaviour to an endpoint.
    /// </summary>
    public class ConteudoBrutoElement : BehaviorExtensionElement
    {
        public override Type BehaviorType
        {
            get { return typeof(ConteudoBruto); }
        }

        protected override object CreateBehavior()
        {
            return new ConteudoBruto();
        }
    }
}
