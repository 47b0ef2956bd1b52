using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace VeldeVik.host
{
    /// <summary>
    /// Behaviour of the JSON API endpoints (webHttpBinding): every request body reaches the
    /// operation as the raw Stream the API contracts take, whatever its content type, so a body
    /// sent as application/json is read by the operation and not by the JSON formatter. It sets
    /// itself as the binding's content-type mapper before the host builds its listener.
    /// </summary>
    public class ConteudoBruto : WebContentTypeMapper, IEndpointBehavior
    {
        public override WebContentFormat GetMessageFormatForContentType(string contentType)
        {
            return WebContentFormat.Raw;
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
            var binding = endpoint.Binding as WebHttpBinding;
            if (binding != null) binding.ContentTypeMapper = this;
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }
}
