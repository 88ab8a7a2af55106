/*
 * Returns every stored print template as list DTOs. All templates are fetched from the repository
 * inside a transaction and each is mapped to a PrintTemplateInListDTO. The resulting array is put
 * in the response before the transaction is committed.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Printing.Tickets;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PrintTemplates
{
/// <summary>
/// Gets all printer templates (already defined).
/// </summary>
[AutoCommitAttribute]
[HandlessAttribute(typeof(GetAllPrintTemplatesRequest))]
public class GetAllPrintTemplatesHandler :
    AbstractMessageHandler<GetAllPrintTemplatesRequest>
    {
    private readonly IPrintTemplateRepository templateRepository;
    private readonly IMapper<PrintTemplate, PrintTemplateInListDTO> mapper;

    public GetAllPrintTemplatesHandler(IPrintTemplateRepository templateRepository, IMapper<PrintTemplate, PrintTemplateInListDTO> mapper)
        {
        this.templateRepository = templateRepository;
        this.mapper = mapper;
        }

    /// <summary>
    /// Processes the message.
    /// </summary>
    /// <param name="message">The message to process.</param>
    /// <returns>A new instance of GetAllPrintTemplatesResponse.</returns>
    public override AbstractMessage Handle(GetAllPrintTemplatesRequest message)
        {
        using (IGenericTransaction transaction = UnitOfWork.Current.BeginTransaction())
            {
            // Select is lazy, so mapping only runs when ToArray is called below, which still
            // happens inside the open transaction.
            var templates = templateRepository.FindAll().Select(template => mapper.Map(template));

            GetAllPrintTemplatesResponse response =
                new GetAllPrintTemplatesResponse();

            // When no templates are stored, the response gets an empty array rather than null.
            response.All = templates.ToArray();

            // Commit comes after the array is materialised, so every read and mapping finishes
            // while the transaction is open.
            transaction.Commit();
            return response;
            }
        }
    }
}
