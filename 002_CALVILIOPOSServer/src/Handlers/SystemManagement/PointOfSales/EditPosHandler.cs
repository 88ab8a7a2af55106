using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PointOfSales
{
    /// <summary>
    /// Edit the POS
    /// </summary>
    public class EditPosHandler : AbstractMessageHandler<EditPosRequest>
    {
        /// <summary>
        /// The reposoty of POS
        /// </summary>
        private readonly IPosRepository repository;

        /// <summary>
        /// The Mapper for pos in edit view
        /// </summary>
        private readonly IMapper<Domain.Restaurant.Pos, PosForEditionDTO> mapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="EditPosHandler"/> class.
        /// </summary>
        /// <param name="repository">The POS repository.</param>
        /// <param name="mapper">The Mapper To POSForEdition</param>
        public EditPosHandler(IPosRepository repository, IMapper<Domain.Restaurant.Pos, PosForEditionDTO> mapper)
        {
            // The mapper produces the edit form DTO, whose shape is the same one SavePosHandler
            // reads back.
            this.repository = repository;
            this.mapper = mapper;
        }

        /// <summary>
        /// Handles the Edit POS.
        /// </summary>
        /// <param name="message">The POS id.</param>
        /// <returns> Returns a message with all dato about the POS to edit </returns>
        public override AbstractMessage Handle(EditPosRequest message)
        {
            // The mapping happens inside the transaction so that lazy references on the POS can
            // still load.
            using (IGenericTransaction tx = UnitOfWork.Current.BeginTransaction())
            {
                //call the repository to load the POS
                var pos = this.repository.FindById(message.Id);

                //map the DTO
                var posDTO = this.mapper.Map(pos);

                //Prepare the response message
                var editPosResponse = new EditPosResponse();

                // The commit happens after mapping. Putting it before the Map call would risk
                // lazy-loading failures once the transaction is finished.
                tx.Commit();

                //Map the information and put the data in the response message.
                editPosResponse.Data = posDTO;

                //Return the response
                return editPosResponse;
            }
        }
    }
}
