/*
 * Command-line client that sends one GetCapabilities request for a service at a URL and prints the
 * sections the library parsed from the reply. The arguments build a GetCapabilitiesRequestBase. A
 * GetCapabilitiesOperationBase turns that request into a WebRequest with CreateRequest, then reads
 * the reply with CreateResponse, and both calls must be made in that order on the same operation.
 * Exit code 0 means the reply was printed, 1 that the server reported an exception, and 2 that
 * fewer than two arguments were given.
 */
using System;
using System.Net;
using LANVARIO.Ogc.Ows.Client;

namespace LANVARIO.Examples.GetCapabilities
{
    /// <summary>
    /// Sends a GetCapabilities request and prints what the library parsed from the reply.
    /// Usage: GetCapabilities URL SERVICE [Get|Post|PostSoap] [ACCEPTVERSIONS]
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // URL and SERVICE are required. The method and accept-versions arguments are optional
            // and positional, so versions can only be given after a method.
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: GetCapabilities URL SERVICE [Get|Post|PostSoap] [ACCEPTVERSIONS]");
                return 2;
            }

            // The method name is matched case-insensitively, so "post" and "POST" both give Post.
            // A name that matches no member makes Enum.Parse throw, and that exception is not
            // caught here. Without a third argument the request is sent with Get.
            ProtocolMethod method = args.Length > 2 ? (ProtocolMethod)Enum.Parse(typeof(ProtocolMethod), args[2], true) : ProtocolMethod.Get;
            GetCapabilitiesRequestBase request = new GetCapabilitiesRequestBase(method, args[0], args[1]);
            if (args.Length > 3)
            {
                request.AcceptVersions = args[3];
            }

            GetCapabilitiesResponseBase response;
            using (GetCapabilitiesOperationBase operation = new GetCapabilitiesOperationBase())
            {
                // Only OwsServerException is caught: its message is printed and the program exits
                // with 1, while other failures propagate. The operation is disposed once the reply
                // is read, before anything is printed.
                try
                {
                    WebRequest webRequest = operation.CreateRequest(request);
                    response = (GetCapabilitiesResponseBase)operation.CreateResponse(webRequest);
                }
                catch (OwsServerException e)
                {
                    Console.WriteLine(e.Message);
                    return 1;
                }
            }

            // Each section may be missing from the reply and is printed only when present.
            // List-valued fields are wrapped in ReadOnlyStrings so that each becomes part of a
            // single output line.
            ServiceIdentification si = response.ServiceIdentification;
            if (si != null)
            {
                Console.WriteLine("Title:              " + new ReadOnlyStrings(si.Title).Paragraph);
                Console.WriteLine("Abstract:           " + new ReadOnlyStrings(si.Abstract).Paragraphs);
                Console.WriteLine("Keywords:           " + new ReadOnlyStrings(si.Keywords).List);
                Console.WriteLine("Service type:       " + si.ServiceType);
                Console.WriteLine("Versions:           " + new ReadOnlyStrings(si.ServiceTypeVersion).List);
                Console.WriteLine("Fees:               " + si.Fees);
                Console.WriteLine("Access constraints: " + si.AccessConstraints);
            }

            ServiceProvider sp = response.ServiceProvider;
            if (sp != null)
            {
                Console.WriteLine("Provider:           " + sp.Name);
                Console.WriteLine("Site:               " + sp.Site);
                Console.WriteLine("Contact:            " + sp.Contact.ResponsibleParty.IndividualName);
                Console.WriteLine("Position:           " + sp.Contact.ResponsibleParty.PositionName);
                Console.WriteLine("Role:               " + sp.Contact.ResponsibleParty.Role);
                ContactInfo ci = sp.Contact.ContactInfo;
                if (ci != null)
                {
                    Console.WriteLine("Voice:              " + new ReadOnlyStrings(ci.Telephone.Voice).List);
                    Console.WriteLine("Facsimile:          " + new ReadOnlyStrings(ci.Telephone.Facsimile).List);
                    Console.WriteLine("Address:            " + new ReadOnlyStrings(ci.Address.DeliveryPoint).List + ", "
                        + new ReadOnlyStrings(ci.Address.PostalCode).List + " " + ci.Address.City + ", "
                        + ci.Address.AdministrativeArea + ", " + new ReadOnlyStrings(ci.Address.Country).List);
                    Console.WriteLine("E-mail:             " + new ReadOnlyStrings(ci.Address.ElectronicMailAddress).List);
                }
            }

            if (response.OperationsMetadata != null)
            {
                // For each operation, the Get endpoint URLs are printed first, then the Post
                // endpoint URLs, then each parameter with its values.
                foreach (Operation op in response.OperationsMetadata.Operations)
                {
                    Console.WriteLine("Operation " + op.Name);
                    foreach (HttpRequest get in op.Http.Gets)
                    {
                        Console.WriteLine("  Get:  " + get.Url);
                    }
                    foreach (HttpRequest post in op.Http.Posts)
                    {
                        Console.WriteLine("  Post: " + post.Url);
                    }
                    foreach (NamedWithValues parameter in op.Parameters)
                    {
                        Console.WriteLine("  " + parameter.Name + ": " + new ReadOnlyStrings(parameter.Values).List);
                    }
                }
            }
            return 0;
        }
    }
}
