/*
 * Defines the protobuf-net message contracts sent over the bus to manage POS master data,
 * templates, settings and document queries. They are organised as request/response pairs per
 * entity and verb: Create, Duplicate, Edit, Delete, Validate, Save and GetAll, plus display-order,
 * pricing, settings and document-listing pairs. None of the types holds logic, and each derives
 * from AbstractMessage. Most carry an integer Id, one DTO in Data or Settings, a NotificationDTO,
 * or an array of list DTOs. The ForEdition DTO that Create, Duplicate and Edit responses return is
 * the same type that Validate and Save requests carry, so a client can pass the object it reads
 * straight back for checking and storing. Every class uses ImplicitFields.AllPublic, so
 * protobuf-net numbers public members alphabetically from tag 1, and renaming, adding or removing
 * a property can shift tags for anything still using the old layout.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Reporting.DTOs;
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;

namespace CALVILIO.POS.Bus.SystemManagement.Messages
{
    /// <summary>
    /// Carries the Id of the warehouse to check. The reply type is CanDeleteWarehouseResponse,
    /// which answers with a single flag.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CanDeleteWarehouseRequest : AbstractMessage
    {
        /// <summary>
        /// This is the only public member, so protobuf-net gives it tag 1. An Id of 0 is the int
        /// default and reads back as 0 whether or not it was written.
        /// </summary>
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CanDeleteWarehouseResponse : AbstractMessage
    {
        /// <summary>
        /// A bool defaults to false. A response that arrives without this field therefore reads as
        /// false, the "cannot be deleted" answer, not as a missing value.
        /// </summary>
        public bool CanBeDeleted { get; set; }
    }

    /// <summary>
    /// Has no public members of its own, so it adds no fields to the wire. Sending it is the whole
    /// request, and the new profile comes back in the response.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateActionDisplayProfileRequest : AbstractMessage
    {
    }

    /// <summary>
    /// Data is an ActionDisplayProfileForEditionDTO. The Duplicate and Edit responses and the Save
    /// and Validate requests for action display profiles use the same type, so the object can be
    /// sent on without conversion.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateActionDisplayProfileResponse : AbstractMessage
    {
        /// <summary>
        /// protobuf-net writes nothing for a null reference and the receiver then sees null. Any
        /// code reading Data must allow for null.
        /// </summary>
        public ActionDisplayProfileForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Takes no input. Unlike DuplicateCategoryRequest, it names no source category, so the
    /// response's Data is built from nothing in the request.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateCategoryRequest : AbstractMessage
    {
    }

    /// <summary>
    /// Returns a CategoryForEditionDTO. This is also the type of DuplicateCategoryResponse.Data,
    /// EditCategoryResponse.Data and ValidateCategoryRequest.Data.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateCategoryResponse : AbstractMessage
    {
        public CategoryForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Carries no fields. Any starting values for the new color group reach the caller only through
    /// the response.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateColorGroupRequest : AbstractMessage
    {
    }

    /// <summary>
    /// ColorGroupForEditionDTO here is the same type that SaveColorGroupRequest and
    /// ValidateColorGroupRequest send back, so a create, validate and save round trip needs no
    /// mapping.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateColorGroupResponse : AbstractMessage
    {
        public ColorGroupForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Takes no arguments. The new customer's editable form is returned in
    /// CreateCustomerResponse.Data.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateCustomerRequest : AbstractMessage
    {
    }

    /// <summary>
    /// CustomerForEditionDTO is shared with the Duplicate, Edit, Save and Validate customer
    /// messages.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateCustomerResponse : AbstractMessage
    {
        public CustomerForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Has no public members, so it serializes with no fields of its own.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateEplLabelsRequest : AbstractMessage
    {
    }

    /// <summary>
    /// Data is an EplLabelForEditionDTO, the type used by DuplicateEplLabelResponse,
    /// EditEplLabelResponse, SaveEplLabelRequest and ValidateEplLabelRequest.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateEplTemplateResponse : AbstractMessage
    {
        public EplLabelForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Carries no fields. The ESC/POS template returned in the response is the only payload of this
    /// exchange.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateEscPosTemplateRequest : AbstractMessage
    {
    }

    /// <summary>
    /// EscPosTemplateForEditionDTO is also the Data type of the EscPos Duplicate, Edit, Save and
    /// Validate messages.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateEscPosTemplateResponse : AbstractMessage
    {
        public EscPosTemplateForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Takes no input, like the other Create requests in this namespace that have no members.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateFamilyRequest : AbstractMessage
    {
    }

    /// <summary>
    /// FamilyForEditionDTO is the shape shared by the Duplicate, Edit, Save and Validate family
    /// messages.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateFamilyResponse : AbstractMessage
    {
        public FamilyForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Empty request. The major group form comes back in CreateMajorGroupResponse.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateMajorGroupRequest : AbstractMessage
    {
    }

    /// <summary>
    /// MajorGroupForEditionDTO is also carried by DuplicateMajorGroupResponse,
    /// EditMajorGroupResponse, SaveMajorGroupRequest and ValidateMajorGroupRequest.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateMajorGroupResponse : AbstractMessage
    {
        public MajorGroupForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Has no members. The new named discount is returned, not sent.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateNamedDiscountRequest : AbstractMessage
    {
    }

    /// <summary>
    /// NamedDiscountForEditionDTO matches the Data type of the other named discount messages here,
    /// so it can be validated and saved as received.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateNamedDiscountResponse : AbstractMessage
    {
        public NamedDiscountForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Carries no fields. The offer to fill in arrives in the response.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateOfferRequest : AbstractMessage
    {
    }

    /// <summary>
    /// OfferForEditionDTO is the same type as in DuplicateOfferResponse, EditOfferResponse,
    /// SaveOfferRequest and ValidateOfferRequest.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateOfferResponse : AbstractMessage
    {
        public OfferForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Takes no input. The payment method to fill in arrives in CreatePaymentMethodResponse.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreatePaymentMethodRequest : AbstractMessage
    {
    }

    /// <summary>
    /// Payment methods use PaymentMethodDTO in every message here. The same type appears in
    /// GetAllPaymentMethodsResponse.All, so list entries and edit forms share one shape.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreatePaymentMethodResponse : AbstractMessage
    {
        /// <summary>
        /// Unlike most Create responses, Data is not a ForEdition type, so anything added to
        /// PaymentMethodDTO also travels in every list reply.
        /// </summary>
        public PaymentMethodDTO Data { get; set; }
    }

    /// <summary>
    /// Empty request for a new POS group. The group's form is returned in Data.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreatePosGroupRequest : AbstractMessage
    {
    }

    /// <summary>
    /// PosGroupForEditionDTO is also the Data type of the Duplicate, Edit, Save and Validate POS
    /// group messages.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreatePosGroupResponse : AbstractMessage
    {
        public PosGroupForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// No fields. The new POS record is described only by the response.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreatePosRequest : AbstractMessage
    {
    }

    /// <summary>
    /// PosForEditionDTO is shared with DuplicatePosResponse, EditPosResponse, SavePosRequest and
    /// ValidatePosRequest.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreatePosResponse : AbstractMessage
    {
        public PosForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Takes no arguments, like the other member-less Create requests.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreatePriceListRequest : AbstractMessage
    {
    }

    /// <summary>
    /// PriceListForEditionDTO is the same type used by the price list Duplicate, Edit, Save and
    /// Validate messages.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreatePriceListResponse : AbstractMessage
    {
        public PriceListForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Empty request. The product to fill in arrives in CreateProductResponse.Data.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateProductRequest : AbstractMessage
    {
    }

    /// <summary>
    /// ProductForEditionDTO is also what ValidateProductRequest and SaveProductRequest carry, so
    /// the returned object can go straight back for validation.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateProductResponse : AbstractMessage
    {
        public ProductForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Carries no fields. The RDL template comes back in the response.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateRdlTemplateRequest : AbstractMessage
    {
    }

    /// <summary>
    /// RdlTemplateForEditionDTO is also the Data type of DuplicateRdlTemplateResponse,
    /// EditRdlTemplateResponse, SaveRdlTemplateRequest and ValidateRdlTemplateRequest.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateRdlTemplateResponse : AbstractMessage
    {
        public RdlTemplateForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// No input fields. The scale counter to fill in is returned in Data.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateScaleCounterRequest : AbstractMessage
    {
    }

    /// <summary>
    /// ScaleCounterForEditionDTO is shared with the Duplicate, Edit, Save and Validate scale
    /// counter messages.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateScaleCounterResponse : AbstractMessage
    {
        public ScaleCounterForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Empty request for a new serie. Its form is returned in CreateSerieResponse.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateSerieRequest : AbstractMessage
    {
    }

    /// <summary>
    /// SerieForEditionDTO is the same type that SaveSerieRequest and ValidateSerieRequest carry.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateSerieResponse : AbstractMessage
    {
        public SerieForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Has no members and serializes without fields of its own.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateSizeGroupRequest : AbstractMessage
    {
    }

    /// <summary>
    /// SizeGroupForEditionDTO is also carried by the Duplicate, Edit, Save and Validate size group
    /// messages.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateSizeGroupResponse : AbstractMessage
    {
        public SizeGroupForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Takes no input. The supplier to fill in is returned in the response.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateSupplierRequest : AbstractMessage
    {
    }

    /// <summary>
    /// SupplierForEditionDTO is shared with DuplicateSupplierResponse, EditSupplierResponse,
    /// SaveSupplierRequest and ValidateSupplierRequest.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateSupplierResponse : AbstractMessage
    {
        public SupplierForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Empty request. The user profile to fill in arrives in Data.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateUserProfileRequest : AbstractMessage
    {
    }

    /// <summary>
    /// UserProfileForEditionDTO is the same type used by the other user profile messages here.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateUserProfileResponse : AbstractMessage
    {
        public UserProfileForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Carries no fields. The user to fill in is returned in CreateUserResponse.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateUserRequest : AbstractMessage
    {
    }

    /// <summary>
    /// UserForEditionDTO is also the Data type of DuplicateUserResponse, EditUserResponse,
    /// SaveUserRequest and ValidateUserRequest.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateUserResponse : AbstractMessage
    {
        public UserForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// No input. The warehouse to fill in comes back in the response.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateWarehouseRequest : AbstractMessage
    {
    }

    /// <summary>
    /// WarehouseForEditionDTO is shared with the Duplicate, Edit, Save and Validate warehouse
    /// messages.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CreateWarehouseResponse : AbstractMessage
    {
        public WarehouseForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Names the action display profile to delete by Id. It carries nothing else, so no
    /// optimistic-concurrency data travels with it.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteActionDisplayProfileRequest : AbstractMessage
    {
        /// <summary>
        /// This is the only public member, so it has tag 1. A zero Id reads back as 0.
        /// </summary>
        public int Id { get; set; }
    }

    /// <summary>
    /// Has no public members, so the response carries no result value of its own; its arrival is
    /// the reply.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteActionDisplayProfileResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Identifies the category to delete by its integer Id alone.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteCategoryRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// Empty response. No count or status field reports what the delete affected.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteCategoryResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Deletes a color group by Id. The Id is the same key that DuplicateColorGroupRequest and
    /// EditColorGroupRequest use.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteColorGroupRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// Carries no fields of its own.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteColorGroupResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Carries only the customer Id to delete.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteCustomerRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// Has no members, so it returns no data.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteCustomerResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Names the EPL label to delete by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteEplLabelRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// Empty response, like every Delete response declared here.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteEplLabelResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Deletes a family by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteFamilyRequest : AbstractMessage
    {
        /// <summary>
        /// Tag 1 as the sole public member. Renaming this property would keep tag 1, because it
        /// would still be the only member in alphabetical order.
        /// </summary>
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteFamilyResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Carries the major group Id to delete.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteMajorGroupRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteMajorGroupResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Carries the named discount Id to delete.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteNamedDiscountRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteNamedDiscountResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Names the offer to delete by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteOfferRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteOfferResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Carries the payment method Id to delete. The Id is the same key used by
    /// DuplicatePaymentMethodRequest and EditPaymentMethodRequest.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeletePaymentMethodRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeletePaymentMethodResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Names the POS record to delete by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeletePosRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeletePosResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Carries the price list Id to delete.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeletePriceListRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeletePriceListResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Deletes a print template by Id. GetAllPrintTemplatesResponse lists entries of
    /// PrintTemplateInListDTO, which is where such an Id can be read.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeletePrintTemplateRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeletePrintTemplateResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Names the product to delete by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteProductRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteProductResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Carries the scale counter Id to delete.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteScaleCounterRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// Names the serie to delete by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteSerieRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteSerieResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Carries the size group Id to delete.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteSizeGroupRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteSizeGroupResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Names the supplier to delete by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteSupplierRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteSupplierResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Unlike the other Delete requests, it takes several keys at once in an array.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteTrainingSessionsRequest : AbstractMessage
    {
        /// <summary>
        /// Sent as a repeated field with tag 1, and protobuf-net keeps element order. A null array
        /// and an empty one both put no elements on the wire, so the receiver cannot tell them
        /// apart.
        /// </summary>
        public int[] Ids { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteTrainingSessionsResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Names the user profile to delete by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteUserProfileRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteUserProfileResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Carries the user Id to delete.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteUserRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteUserResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Names the warehouse to delete by Id. CanDeleteWarehouseRequest takes the same key, so a
    /// caller can check first with the same value.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteWarehouseRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DeleteWarehouseResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Id names the action display profile to copy. The copy comes back as an editable DTO in the
    /// response.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateActionDisplayProfileRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateActionDisplayProfileResponse : AbstractMessage
    {
        /// <summary>
        /// Same DTO type as the Create and Edit responses, so a caller can handle a copy exactly
        /// like a new or loaded profile.
        /// </summary>
        public ActionDisplayProfileForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Names the source category by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateCategoryRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// Returns the copied category as a CategoryForEditionDTO, ready for ValidateCategoryRequest.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateCategoryResponse : AbstractMessage
    {
        public CategoryForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Names the color group to copy.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateColorGroupRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// Returns the copy as a ColorGroupForEditionDTO, the same type SaveColorGroupRequest sends.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateColorGroupResponse : AbstractMessage
    {
        public ColorGroupForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Id of the customer to copy.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateCustomerRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// The copied customer comes back in the same shape as EditCustomerResponse.Data.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateCustomerResponse : AbstractMessage
    {
        public CustomerForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Id of the EPL label to copy.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateEplLabelRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// The copy arrives as an EplLabelForEditionDTO, usable directly in SaveEplLabelRequest.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateEplLabelResponse : AbstractMessage
    {
        public EplLabelForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Id of the ESC/POS template to copy.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateEscPosTemplateRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// Returns an EscPosTemplateForEditionDTO, the same type as EditEscPosTemplateResponse.Data.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateEscPosTemplateResponse : AbstractMessage
    {
        public EscPosTemplateForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Id of the family to copy.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateFamilyRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// The copy comes back as a FamilyForEditionDTO.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateFamilyResponse : AbstractMessage
    {
        public FamilyForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Names the major group to copy.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateMajorGroupRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// Returns a MajorGroupForEditionDTO, the type SaveMajorGroupRequest carries.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateMajorGroupResponse : AbstractMessage
    {
        public MajorGroupForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Id of the named discount to copy.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateNamedDiscountRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// The copy arrives as a NamedDiscountForEditionDTO.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateNamedDiscountResponse : AbstractMessage
    {
        public NamedDiscountForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Id of the offer to copy.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateOfferRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// Returns an OfferForEditionDTO matching EditOfferResponse.Data.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateOfferResponse : AbstractMessage
    {
        public OfferForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Names the payment method to copy.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicatePaymentMethodRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// Returns a PaymentMethodDTO, the same type used for payment method list entries, edits and
    /// saves.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicatePaymentMethodResponse : AbstractMessage
    {
        public PaymentMethodDTO Data { get; set; }
    }

    /// <summary>
    /// Id of the POS group to copy.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicatePosGroupRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// The copy arrives as a PosGroupForEditionDTO.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicatePosGroupResponse : AbstractMessage
    {
        public PosGroupForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Id of the POS record to copy.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicatePosRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// Returns a PosForEditionDTO, the same type SavePosRequest carries.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicatePosResponse : AbstractMessage
    {
        public PosForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Names the price list to copy.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicatePriceListRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// The copied price list comes back as a PriceListForEditionDTO.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicatePriceListResponse : AbstractMessage
    {
        public PriceListForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Id of the product to copy.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateProductRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// Returns a ProductForEditionDTO, ready to send back through ValidateProductRequest and
    /// SaveProductRequest.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateProductResponse : AbstractMessage
    {
        public ProductForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Id of the RDL template to copy.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateRdlTemplateRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// The copy arrives as an RdlTemplateForEditionDTO.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateRdlTemplateResponse : AbstractMessage
    {
        public RdlTemplateForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Names the scale counter to copy.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateScaleCounterRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// Returns a ScaleCounterForEditionDTO.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateScaleCounterResponse : AbstractMessage
    {
        public ScaleCounterForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Id of the serie to copy.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateSerieRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// Returns a SerieForEditionDTO, the same type SaveSerieRequest sends.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateSerieResponse : AbstractMessage
    {
        public SerieForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Id of the size group to copy.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateSizeGroupRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// The copy arrives as a SizeGroupForEditionDTO.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateSizeGroupResponse : AbstractMessage
    {
        public SizeGroupForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Names the supplier to copy.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateSupplierRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// Returns a SupplierForEditionDTO.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateSupplierResponse : AbstractMessage
    {
        public SupplierForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Id of the user profile to copy.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateUserProfileRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// Returns a UserProfileForEditionDTO, the same type as EditUserProfileResponse.Data.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateUserProfileResponse : AbstractMessage
    {
        public UserProfileForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Id of the user to copy.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateUserRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// The copied user comes back as a UserForEditionDTO.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateUserResponse : AbstractMessage
    {
        public UserForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Names the warehouse to copy.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateWarehouseRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// Returns a WarehouseForEditionDTO.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class DuplicateWarehouseResponse : AbstractMessage
    {
        public WarehouseForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Loads one action display profile for editing by Id. The reply holds the full editable DTO,
    /// not a list entry.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditActionDisplayProfileRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditActionDisplayProfileResponse : AbstractMessage
    {
        /// <summary>
        /// ActionDisplayProfileForEditionDTO is a different type from the
        /// ActionDisplayProfileInListDTO entries in GetAllActionDisplayProfilesResponse. Editing
        /// uses this richer form.
        /// </summary>
        public ActionDisplayProfileForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Loads one category for editing, addressed by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditCategoryRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    /// <summary>
    /// Returns the CategoryForEditionDTO that ValidateCategoryRequest accepts.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditCategoryResponse : AbstractMessage
    {
        public CategoryForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Loads a color group for editing by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditColorGroupRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditColorGroupResponse : AbstractMessage
    {
        public ColorGroupForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Unlike the other Edit requests it carries no Id, so it addresses a single company record
    /// without a key.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditCompanyRequest : AbstractMessage
    {
    }

    /// <summary>
    /// Data is a CompanyDTO, the same type that SaveCompanyRequest and ValidateCompanyRequest
    /// carry.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditCompanyResponse : AbstractMessage
    {
        public CompanyDTO Data { get; set; }
    }

    /// <summary>
    /// Loads a customer for editing by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditCustomerRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditCustomerResponse : AbstractMessage
    {
        public CustomerForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Loads an EPL label for editing by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditEplLabelRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditEplLabelResponse : AbstractMessage
    {
        public EplLabelForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Loads an ESC/POS template for editing by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditEscPosTemplateRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditEscPosTemplateResponse : AbstractMessage
    {
        public EscPosTemplateForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Loads a family for editing by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditFamilyRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditFamilyResponse : AbstractMessage
    {
        public FamilyForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Loads a major group for editing by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditMajorGroupRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditMajorGroupResponse : AbstractMessage
    {
        public MajorGroupForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Loads a named discount for editing by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditNamedDiscountRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditNamedDiscountResponse : AbstractMessage
    {
        public NamedDiscountForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Loads an offer for editing by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditOfferRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditOfferResponse : AbstractMessage
    {
        public OfferForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Loads a payment method by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditPaymentMethodRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditPaymentMethodResponse : AbstractMessage
    {
        /// <summary>
        /// Returns the same PaymentMethodDTO type the list reply uses, so an edit shows no more
        /// fields than a list row does.
        /// </summary>
        public PaymentMethodDTO Data { get; set; }
    }

    /// <summary>
    /// Loads a POS group for editing by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditPosGroupRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditPosGroupResponse : AbstractMessage
    {
        public PosGroupForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Loads a POS record for editing by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditPosRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditPosResponse : AbstractMessage
    {
        public PosForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Loads a price list for editing by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditPriceListRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditPriceListResponse : AbstractMessage
    {
        public PriceListForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Loads a product for editing by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditProductRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditProductResponse : AbstractMessage
    {
        public ProductForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Loads an RDL template for editing by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditRdlTemplateRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditRdlTemplateResponse : AbstractMessage
    {
        public RdlTemplateForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Loads a scale counter for editing by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditScaleCounterRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditScaleCounterResponse : AbstractMessage
    {
        public ScaleCounterForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Loads a serie for editing by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditSerieRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditSerieResponse : AbstractMessage
    {
        public SerieForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Loads a size group for editing by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditSizeGroupRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditSizeGroupResponse : AbstractMessage
    {
        public SizeGroupForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Loads a supplier for editing by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditSupplierRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditSupplierResponse : AbstractMessage
    {
        public SupplierForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Takes no key. System settings are handled as one record, like the company.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditSystemSettingsRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditSystemSettingsResponse : AbstractMessage
    {
        /// <summary>
        /// SystemSettingsDTO is the same type SaveSystemSettingsRequest sends back.
        /// </summary>
        public SystemSettingsDTO Data { get; set; }
    }

    /// <summary>
    /// Loads a user profile for editing by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditUserProfileRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditUserProfileResponse : AbstractMessage
    {
        public UserProfileForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Loads a user for editing by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditUserRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditUserResponse : AbstractMessage
    {
        public UserForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Takes no key. VAT data is edited as one whole collection, not per rate.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditVatRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditVatResponse : AbstractMessage
    {
        /// <summary>
        /// VatCollectionDTO is also the Data type of SaveVatRequest and ValidateVatRequest, so the
        /// whole collection is read, checked and stored as one unit.
        /// </summary>
        public VatCollectionDTO Data { get; set; }
    }

    /// <summary>
    /// Loads a warehouse for editing by Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditWarehouseRequest : AbstractMessage
    {
        public int Id { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class EditWarehouseResponse : AbstractMessage
    {
        public WarehouseForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Names several invoices and one template to render them with. Both values travel together in
    /// one request.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GenerateInvoicePdfsRequest : AbstractMessage
    {
        /// <summary>
        /// Alphabetical numbering puts InvoiceIds at tag 1 and TemplateId at tag 2. A new property
        /// named, for example, "Copies" would sort first and shift these to 2 and 3.
        /// </summary>
        public int[] InvoiceIds { get; set; }
        /// <summary>
        /// A TemplateId of 0 is the int default and reads back as 0, the same as when it is not
        /// set.
        /// </summary>
        public int TemplateId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GenerateInvoicePdfsResponse : AbstractMessage
    {
        /// <summary>
        /// Files is a repeated FileContentDTO field whose element order protobuf-net keeps. No
        /// member here pairs a file with an entry of InvoiceIds.
        /// </summary>
        public FileContentDTO[] Files { get; set; }
    }

    /// <summary>
    /// GetAll requests take no filter. Each reply returns list DTOs, lighter types than the
    /// ForEdition forms.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllActionDisplayProfilesRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllActionDisplayProfilesResponse : AbstractMessage
    {
        /// <summary>
        /// All is the single member, so it has tag 1. If no profiles exist, the receiver may get
        /// null rather than an empty array, because the two look the same on the wire.
        /// </summary>
        public ActionDisplayProfileInListDTO[] All { get; set; }
    }

    /// <summary>
    /// Requests every category, with no visibility filter; compare GetAllVisibleCategoriesRequest.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllCategoriesRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllCategoriesResponse : AbstractMessage
    {
        /// <summary>
        /// Holds CategoryInListDTO entries, the same element type as
        /// GetAllVisibleCategoriesResponse.Categories.
        /// </summary>
        public CategoryInListDTO[] All { get; set; }
    }

    /// <summary>
    /// No filter. Returns every color group as a list entry.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllColorGroupsRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllColorGroupsResponse : AbstractMessage
    {
        public ColorGroupInListDTO[] All { get; set; }
    }

    /// <summary>
    /// Takes no arguments. Returns customers as CustomerInListDTO.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllCustomersRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllCustomersResponse : AbstractMessage
    {
        public CustomerInListDTO[] All { get; set; }
    }

    /// <summary>
    /// Requests all EPL labels as list entries.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllEplLabelsRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllEplLabelsResponse : AbstractMessage
    {
        public EplLabelInListDTO[] All { get; set; }
    }

    /// <summary>
    /// Requests every family; compare GetAllVisibleFamiliesRequest.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllFamiliesRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllFamiliesResponse : AbstractMessage
    {
        /// <summary>
        /// FamilyInListDTO is also the element type of GetAllVisibleFamiliesResponse.Families.
        /// </summary>
        public FamilyInListDTO[] All { get; set; }
    }

    /// <summary>
    /// Requests all major groups.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllMajorGroupsRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllMajorGroupsResponse : AbstractMessage
    {
        public MajorGroupInListDTO[] All { get; set; }
    }

    /// <summary>
    /// Requests all named discounts.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllNamedDiscountsRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllNamedDiscountsResponse : AbstractMessage
    {
        public NamedDiscountInListDTO[] All { get; set; }
    }

    /// <summary>
    /// Requests all offers as OfferInListDTO.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllOffersRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllOffersResponse : AbstractMessage
    {
        public OfferInListDTO[] All { get; set; }
    }

    /// <summary>
    /// Requests every payment method.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllPaymentMethodsRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllPaymentMethodsResponse : AbstractMessage
    {
        /// <summary>
        /// Elements are full PaymentMethodDTO objects, not a separate list type as for most
        /// entities here.
        /// </summary>
        public PaymentMethodDTO[] All { get; set; }
    }

    /// <summary>
    /// Requests all POS groups.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllPosGroupsRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllPosGroupsResponse : AbstractMessage
    {
        public PosGroupInListDTO[] All { get; set; }
    }

    /// <summary>
    /// Requests all POS records.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllPosRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllPosResponse : AbstractMessage
    {
        public PosInListDTO[] All { get; set; }
    }

    /// <summary>
    /// Requests all price lists.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllPriceListRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllPriceListResponse : AbstractMessage
    {
        public PriceListInListDTO[] All { get; set; }
    }

    /// <summary>
    /// Requests all print templates. The entries are what DeletePrintTemplateRequest refers to by
    /// Id.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllPrintTemplatesRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllPrintTemplatesResponse : AbstractMessage
    {
        public PrintTemplateInListDTO[] All { get; set; }
    }

    /// <summary>
    /// Requests all products as ProductInListDTO.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllProductsRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllProductsResponse : AbstractMessage
    {
        public ProductInListDTO[] All { get; set; }
    }

    /// <summary>
    /// Requests all scale counters.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllScaleCounterRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllScaleCounterResponse : AbstractMessage
    {
        public ScaleCounterInListDTO[] All { get; set; }
    }

    /// <summary>
    /// Requests all series.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllSeriesRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllSeriesResponse : AbstractMessage
    {
        public SerieInListDTO[] All { get; set; }
    }

    /// <summary>
    /// Requests all size groups.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllSizeGroupsRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllSizeGroupsResponse : AbstractMessage
    {
        public SizeGroupInListDTO[] All { get; set; }
    }

    /// <summary>
    /// Requests all suppliers.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllSuppliersRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllSuppliersResponse : AbstractMessage
    {
        public SupplierInListDTO[] All { get; set; }
    }

    /// <summary>
    /// Requests all user profiles.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllUserProfilesRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllUserProfilesResponse : AbstractMessage
    {
        public UserProfileInListDTO[] All { get; set; }
    }

    /// <summary>
    /// Requests all users as UserInListDTO.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllUsersRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllUsersResponse : AbstractMessage
    {
        public UserInListDTO[] All { get; set; }
    }

    /// <summary>
    /// A second category query whose reply names its array Categories instead of All.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllVisibleCategoriesRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllVisibleCategoriesResponse : AbstractMessage
    {
        /// <summary>
        /// As the only member, Categories has tag 1, the same tag as All in
        /// GetAllCategoriesResponse. Both carry CategoryInListDTO, so their wire layouts match.
        /// </summary>
        public CategoryInListDTO[] Categories { get; set; }
    }

    /// <summary>
    /// Family counterpart of GetAllVisibleCategoriesRequest.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllVisibleFamiliesRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllVisibleFamiliesResponse : AbstractMessage
    {
        /// <summary>
        /// Families has tag 1 and the same element type as GetAllFamiliesResponse.All.
        /// </summary>
        public FamilyInListDTO[] Families { get; set; }
    }

    /// <summary>
    /// Requests all warehouses.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllWarehousesRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetAllWarehousesResponse : AbstractMessage
    {
        public WarehouseInListDTO[] All { get; set; }
    }

    /// <summary>
    /// Reads the product ordering for one category, keyed by CategoryId.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetCategoryProductsDisplayOrderRequest : AbstractMessage
    {
        public int CategoryId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetCategoryProductsDisplayOrderResponse : AbstractMessage
    {
        /// <summary>
        /// SortableProductDTO is the same element type
        /// SetCategoryProductsDisplayOrderRequest.Products sends. A caller can reorder this array
        /// and send it back.
        /// </summary>
        public SortableProductDTO[] Products { get; set; }
    }

    /// <summary>
    /// Takes no input. Coupon settings are read as one object.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetCouponSettingsRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetCouponSettingsResponse : AbstractMessage
    {
        /// <summary>
        /// Settings holds the single CouponSettingsDTO; null arrives when none was written.
        /// </summary>
        public CouponSettingsDTO Settings { get; set; }
    }

    /// <summary>
    /// Filters delivery notes by a range of business days.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetDeliveryNotesRequest : AbstractMessage
    {
        /// <summary>
        /// Tag 1. Nothing in this type requires FromBusinessDay to be on or before ToBusinessDay.
        /// </summary>
        public DateTime FromBusinessDay { get; set; }
        /// <summary>
        /// Tag 2. It is a DateTime like FromBusinessDay, so any time-of-day part travels too unless
        /// the caller clears it.
        /// </summary>
        public DateTime ToBusinessDay { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetDeliveryNotesResponse : AbstractMessage
    {
        /// <summary>
        /// Returns DeliveryNoteInListDTO entries, one array for the whole range.
        /// </summary>
        public DeliveryNoteInListDTO[] DeliveryNotes { get; set; }
    }

    /// <summary>
    /// Reads the product ordering for one family, keyed by FamilyId.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetFamilyProductsDisplayOrderRequest : AbstractMessage
    {
        public int FamilyId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetFamilyProductsDisplayOrderResponse : AbstractMessage
    {
        /// <summary>
        /// Same element type as SetFamilyProductsDisplayOrderRequest.Products, so the array can be
        /// read, reordered and written back.
        /// </summary>
        public SortableProductDTO[] Products { get; set; }
    }

    /// <summary>
    /// Filters invoices by business-day range and by InvoiceProfile. The properties are declared in
    /// alphabetical order, which matches their wire tags.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetInvoicesRequest : AbstractMessage
    {
        /// <summary>
        /// Tag 1. Adding a property whose name sorts before this one, such as "Customer", would
        /// make it tag 1 and move this to tag 2.
        /// </summary>
        public DateTime FromBusinessDay { get; set; }
        /// <summary>
        /// Tag 2. Its type comes from CALVILIO.POS.Common.Documents and is written out with its
        /// full namespace, because no using directive names that namespace here.
        /// </summary>
        public CALVILIO.POS.Common.Documents.InvoiceProfile InvoiceProfile { get; set; }
        /// <summary>
        /// Tag 3, the last member in alphabetical order.
        /// </summary>
        public DateTime ToBusinessDay { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetInvoicesResponse : AbstractMessage
    {
        /// <summary>
        /// Returns InvoiceInListDTO entries for the requested range and profile.
        /// </summary>
        public InvoiceInListDTO[] Invoices { get; set; }
    }

    /// <summary>
    /// Queries pending sales orders that involve the listed products.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetPendingSalesOrdersByProductRequest : AbstractMessage
    {
        /// <summary>
        /// OrderedProductDTO entries form a repeated field with tag 1. A null array and an empty
        /// one look the same on the wire.
        /// </summary>
        public OrderedProductDTO[] Products { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetPendingSalesOrdersByProductResponse : AbstractMessage
    {
        /// <summary>
        /// SalesOrderInListDTO is also the element type of
        /// GetSalesOrdersByBusinessDayResponse.SalesOrders.
        /// </summary>
        public SalesOrderInListDTO[] SalesOrders { get; set; }
    }

    /// <summary>
    /// Takes no input. The whole schedule table is returned at once.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetPriceListScheduleTableRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetPriceListScheduleTableResponse : AbstractMessage
    {
        /// <summary>
        /// The read side returns one PriceListScheduleTableDTO, while
        /// SavePriceListScheduleTableRequest writes an array of PriceListScheduleForEditionDTO. The
        /// two sides use different shapes, so a caller maps between them.
        /// </summary>
        public PriceListScheduleTableDTO Schedule { get; set; }
    }

    /// <summary>
    /// Reads the ordering of product groups within one POS group.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductGroupsDisplayOrderRequest : AbstractMessage
    {
        public int PosGroupId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductGroupsDisplayOrderResponse : AbstractMessage
    {
        /// <summary>
        /// SortableProductGroupDTO entries are the same type
        /// SetProductGroupsDisplayOrderRequest.Groups sends back.
        /// </summary>
        public SortableProductGroupDTO[] Groups { get; set; }
    }

    /// <summary>
    /// Asks for products keyed to one category.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductKeysByCategoryRequest : AbstractMessage
    {
        public int CategoryId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductKeysCategoryResponse : AbstractMessage
    {
        /// <summary>
        /// ProductForKeyDTO is used only here, not in the edit or list messages.
        /// </summary>
        public ProductForKeyDTO[] Products { get; set; }
    }

    /// <summary>
    /// Reads product margins for one price list, keyed by PriceListId.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductMarginsRequest : AbstractMessage
    {
        public int PriceListId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductMarginsResponse : AbstractMessage
    {
        /// <summary>
        /// ProductMarginForEditionDTO is the element type that SetProductMarginsRequest.Margins
        /// sends back.
        /// </summary>
        public ProductMarginForEditionDTO[] Margins { get; set; }
    }

    /// <summary>
    /// Takes no price list or filter. All product prices are read at once.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductPricesRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductPricesResponse : AbstractMessage
    {
        /// <summary>
        /// Same element type as SetProductPricesRequest.ProductPrices, so the whole array can
        /// round-trip.
        /// </summary>
        public ProductPriceForEditionDTO[] ProductPrices { get; set; }
    }

    /// <summary>
    /// Takes no input. Refund settings are read as one object.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetRefundSettingsRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetRefundSettingsResponse : AbstractMessage
    {
        /// <summary>
        /// The same RefundSettingsDTO type is written back through
        /// SetRefundSettingsRequest.Settings.
        /// </summary>
        public RefundSettingsDTO Settings { get; set; }
    }

    /// <summary>
    /// Filters sales orders by a range of business days, with the same two-field layout as
    /// GetDeliveryNotesRequest.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSalesOrdersByBusinessDayRequest : AbstractMessage
    {
        /// <summary>
        /// Tag 1 by alphabetical order. The range order is not checked here.
        /// </summary>
        public DateTime FromBusinessDay { get; set; }
        /// <summary>
        /// Tag 2.
        /// </summary>
        public DateTime ToBusinessDay { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSalesOrdersByBusinessDayResponse : AbstractMessage
    {
        /// <summary>
        /// Returns SalesOrderInListDTO entries.
        /// </summary>
        public SalesOrderInListDTO[] SalesOrders { get; set; }
    }

    /// <summary>
    /// Combines two keys in one request: a color group and a size group.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSizesAndColorsRequest : AbstractMessage
    {
        /// <summary>
        /// Tag 1, because ColorGroupId sorts before SizeGroupId.
        /// </summary>
        public int ColorGroupId { get; set; }
        /// <summary>
        /// Tag 2. A zero here reads back as 0, the same as an unset value.
        /// </summary>
        public int SizeGroupId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSizesAndColorsResponse : AbstractMessage
    {
        /// <summary>
        /// One SizesAndColorsDTO answers for both groups together, not as two separate arrays.
        /// </summary>
        public SizesAndColorsDTO SizesAndColors { get; set; }
    }

    /// <summary>
    /// Takes no input. Training settings are read as one object.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetTrainingSettingsRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetTrainingSettingsResponse : AbstractMessage
    {
        /// <summary>
        /// The same TrainingSettingsDTO type is written back by SetTrainingSettingsRequest.
        /// </summary>
        public TrainingSettingsDTO Settings { get; set; }
    }

    /// <summary>
    /// Sends the edited profile for storage. ValidateActionDisplayProfileRequest takes the same DTO
    /// type, so the same object can be checked before it is saved.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveActionDisplayProfileRequest : AbstractMessage
    {
        public ActionDisplayProfileForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Has no members, so no saved Id or notification comes back in it.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveActionDisplayProfileResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Has no members of its own.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveCategoryResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Sends an edited color group for storage.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveColorGroupRequest : AbstractMessage
    {
        public ColorGroupForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveColorGroupResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Sends the single company record for storage. No Id is needed because EditCompanyRequest
    /// addresses no key either.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveCompanyRequest : AbstractMessage
    {
        public CompanyDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveCompanyResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Sends an edited customer for storage.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveCustomerRequest : AbstractMessage
    {
        public CustomerForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveCustomerResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Sends an edited EPL label for storage.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveEplLabelRequest : AbstractMessage
    {
        public EplLabelForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveEplLabelResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Sends an edited ESC/POS template for storage.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveEscPosTemplateRequest : AbstractMessage
    {
        public EscPosTemplateForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveEscPosTemplateResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Sends an edited family for storage.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveFamilyRequest : AbstractMessage
    {
        public FamilyForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveFamilyResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Sends an edited major group for storage.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveMajorGroupRequest : AbstractMessage
    {
        public MajorGroupForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Sends an edited named discount for storage.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveNamedDiscountRequest : AbstractMessage
    {
        public NamedDiscountForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveNamedDiscountResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Sends an edited offer for storage.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveOfferRequest : AbstractMessage
    {
        public OfferForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveOfferResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Sends a payment method for storage as a PaymentMethodDTO.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SavePaymentMethodRequest : AbstractMessage
    {
        public PaymentMethodDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SavePaymentMethodResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Sends an edited POS group for storage.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SavePosGroupRequest : AbstractMessage
    {
        public PosGroupForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SavePosGroupResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Sends an edited POS record for storage.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SavePosRequest : AbstractMessage
    {
        public PosForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SavePosResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Sends an edited price list for storage.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SavePriceListRequest : AbstractMessage
    {
        public PriceListForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SavePriceListResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Writes the price list schedule as an array of per-schedule edit DTOs, not as the table
    /// object that GetPriceListScheduleTableResponse returns.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SavePriceListScheduleTableRequest : AbstractMessage
    {
        /// <summary>
        /// Repeated field with tag 1, whose element order protobuf-net keeps.
        /// </summary>
        public PriceListScheduleForEditionDTO[] Schedules { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SavePriceListScheduleTableResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Sends an edited product for storage.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveProductRequest : AbstractMessage
    {
        public ProductForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveProductResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Sends an edited RDL template for storage.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveRdlTemplateRequest : AbstractMessage
    {
        public RdlTemplateForEditionDTO Data { get; set; }
    }

    /// <summary>
    /// Sends an edited scale counter for storage.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveScaleCounterRequest : AbstractMessage
    {
        public ScaleCounterForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveScaleCounterResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Sends an edited serie for storage.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveSerieRequest : AbstractMessage
    {
        public SerieForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveSerieResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Sends an edited size group for storage.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveSizeGroupRequest : AbstractMessage
    {
        public SizeGroupForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveSizeGroupResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Sends an edited supplier for storage.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveSupplierRequest : AbstractMessage
    {
        public SupplierForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveSupplierResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Sends the single system settings record for storage.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveSystemSettingsRequest : AbstractMessage
    {
        public SystemSettingsDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveSystemSettingsResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Sends an edited user profile for storage.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveUserProfileRequest : AbstractMessage
    {
        public UserProfileForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveUserProfileResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Sends an edited user for storage.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveUserRequest : AbstractMessage
    {
        public UserForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveUserResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Stores the whole VAT collection in one message, matching the single-object read done by
    /// EditVatRequest.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveVatRequest : AbstractMessage
    {
        public VatCollectionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveVatResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Sends an edited warehouse for storage.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveWarehouseRequest : AbstractMessage
    {
        public WarehouseForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SaveWarehouseResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Takes no input. The configuration to send is not part of the message.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SendScaleSystemConfigurationRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SendScaleSystemConfigurationResponse : AbstractMessage
    {
        /// <summary>
        /// Result is a string and the only member, so it has tag 1. A null Result is not written
        /// and arrives as null.
        /// </summary>
        public string Result { get; set; }
    }

    /// <summary>
    /// Writes a new product ordering for one category.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetCategoryProductsDisplayOrderRequest : AbstractMessage
    {
        /// <summary>
        /// Tag 1, because CategoryId sorts before Products.
        /// </summary>
        public int CategoryId { get; set; }
        /// <summary>
        /// Tag 2. Elements keep their array order on the wire.
        /// </summary>
        public SortableProductDTO[] Products { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetCategoryProductsDisplayOrderResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Has no members of its own.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetCouponSettingsResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Writes a new product ordering for one family.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetFamilyProductsDisplayOrderRequest : AbstractMessage
    {
        /// <summary>
        /// Tag 1, because FamilyId sorts before Products.
        /// </summary>
        public int FamilyId { get; set; }
        /// <summary>
        /// Tag 2. The array order is kept on the wire.
        /// </summary>
        public SortableProductDTO[] Products { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetFamilyProductsDisplayOrderResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Writes the product-group ordering for one POS group. The declaration order here follows the
    /// alphabetical tag order, not the key-first order of the Category and Family variants.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetProductGroupsDisplayOrderRequest : AbstractMessage
    {
        /// <summary>
        /// Tag 1, because Groups sorts before PosGroupId.
        /// </summary>
        public SortableProductGroupDTO[] Groups { get; set; }
        /// <summary>
        /// Tag 2. It is the same key that GetProductGroupsDisplayOrderRequest sends as its only
        /// field, where it has tag 1.
        /// </summary>
        public int PosGroupId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetProductGroupsDisplayOrderResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Writes product margins for one price list.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetProductMarginsRequest : AbstractMessage
    {
        /// <summary>
        /// Tag 1, because Margins sorts before PriceListId.
        /// </summary>
        public ProductMarginForEditionDTO[] Margins { get; set; }
        /// <summary>
        /// Tag 2. In GetProductMarginsRequest the same key is the only member and has tag 1.
        /// </summary>
        public int PriceListId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetProductMarginsResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Writes the full array of product prices, with no price list key in the message.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetProductPricesRequest : AbstractMessage
    {
        /// <summary>
        /// Tag 1. A null array and an empty one look the same on the wire.
        /// </summary>
        public ProductPriceForEditionDTO[] ProductPrices { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetProductPricesResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Writes refund settings as one object.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetRefundSettingsRequest : AbstractMessage
    {
        public RefundSettingsDTO Settings { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetRefundSettingsResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Writes training settings as one object.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetTrainingSettingsRequest : AbstractMessage
    {
        public TrainingSettingsDTO Settings { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SetTrainingSettingsResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Sends a profile to be checked. The result comes back as a NotificationDTO, not as an
    /// exception type in the message.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateActionDisplayProfileRequest : AbstractMessage
    {
        public ActionDisplayProfileForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateActionDisplayProfileResponse : AbstractMessage
    {
        /// <summary>
        /// Every Validate response here carries only a NotificationDTO at tag 1, so all of them
        /// share one wire layout.
        /// </summary>
        public NotificationDTO Notification { get; set; }
    }

    /// <summary>
    /// Checks a CategoryForEditionDTO, the same type the Create, Duplicate and Edit category
    /// responses return.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateCategoryRequest : AbstractMessage
    {
        public CategoryForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateCategoryResponse : AbstractMessage
    {
        public NotificationDTO Notification { get; set; }
    }

    /// <summary>
    /// Checks an edited color group before SaveColorGroupRequest.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateColorGroupRequest : AbstractMessage
    {
        public ColorGroupForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateColorGroupResponse : AbstractMessage
    {
        public NotificationDTO Notification { get; set; }
    }

    /// <summary>
    /// Checks the company record as a CompanyDTO.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateCompanyRequest : AbstractMessage
    {
        public CompanyDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateCompanyResponse : AbstractMessage
    {
        public NotificationDTO Notification { get; set; }
    }

    /// <summary>
    /// Checks an edited customer.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateCustomerRequest : AbstractMessage
    {
        public CustomerForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateCustomerResponse : AbstractMessage
    {
        public NotificationDTO Notification { get; set; }
    }

    /// <summary>
    /// Checks an edited EPL label.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateEplLabelRequest : AbstractMessage
    {
        public EplLabelForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateEplLabelResponse : AbstractMessage
    {
        public NotificationDTO Notification { get; set; }
    }

    /// <summary>
    /// Checks an edited ESC/POS template.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateEscPosTemplateRequest : AbstractMessage
    {
        public EscPosTemplateForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateEscPosTemplateResponse : AbstractMessage
    {
        public NotificationDTO Notification { get; set; }
    }

    /// <summary>
    /// Checks an edited family.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateFamilyRequest : AbstractMessage
    {
        public FamilyForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateFamilyResponse : AbstractMessage
    {
        public NotificationDTO Notification { get; set; }
    }

    /// <summary>
    /// Checks an edited major group.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateMajorGroupRequest : AbstractMessage
    {
        public MajorGroupForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateMajorGroupResponse : AbstractMessage
    {
        public NotificationDTO Notification { get; set; }
    }

    /// <summary>
    /// Checks an edited named discount.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateNamedDiscountRequest : AbstractMessage
    {
        public NamedDiscountForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateNamedDiscountResponse : AbstractMessage
    {
        public NotificationDTO Notification { get; set; }
    }

    /// <summary>
    /// Checks an edited offer.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateOfferRequest : AbstractMessage
    {
        public OfferForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateOfferResponse : AbstractMessage
    {
        public NotificationDTO Notification { get; set; }
    }

    /// <summary>
    /// Checks a payment method as a PaymentMethodDTO.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidatePaymentMethodRequest : AbstractMessage
    {
        public PaymentMethodDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidatePaymentMethodResponse : AbstractMessage
    {
        public NotificationDTO Notification { get; set; }
    }

    /// <summary>
    /// Checks an edited POS group.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidatePosGroupRequest : AbstractMessage
    {
        public PosGroupForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidatePosGroupResponse : AbstractMessage
    {
        public NotificationDTO Notification { get; set; }
    }

    /// <summary>
    /// Checks an edited POS record.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidatePosRequest : AbstractMessage
    {
        public PosForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidatePosResponse : AbstractMessage
    {
        public NotificationDTO Notification { get; set; }
    }

    /// <summary>
    /// Checks an edited price list.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidatePriceListRequest : AbstractMessage
    {
        public PriceListForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidatePriceListResponse : AbstractMessage
    {
        public NotificationDTO Notification { get; set; }
    }

    /// <summary>
    /// Checks an edited product.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateProductRequest : AbstractMessage
    {
        public ProductForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateProductResponse : AbstractMessage
    {
        public NotificationDTO Notification { get; set; }
    }

    /// <summary>
    /// Checks an edited RDL template.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateRdlTemplateRequest : AbstractMessage
    {
        public RdlTemplateForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateRdlTemplateResponse : AbstractMessage
    {
        public NotificationDTO Notification { get; set; }
    }

    /// <summary>
    /// Checks a RecipeForEditionDTO. None of the other message types here carries recipes.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateRecipeRequest : AbstractMessage
    {
        public RecipeForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateRecipeResponse : AbstractMessage
    {
        public NotificationDTO Notification { get; set; }
    }

    /// <summary>
    /// Checks an edited scale counter.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateScaleCounterRequest : AbstractMessage
    {
        public ScaleCounterForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateScaleCounterResponse : AbstractMessage
    {
        public NotificationDTO Notification { get; set; }
    }

    /// <summary>
    /// Checks an edited serie.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateSerieRequest : AbstractMessage
    {
        public SerieForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateSerieResponse : AbstractMessage
    {
        public NotificationDTO Notification { get; set; }
    }

    /// <summary>
    /// Checks an edited size group.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateSizeGroupRequest : AbstractMessage
    {
        public SizeGroupForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateSizeGroupResponse : AbstractMessage
    {
        public NotificationDTO Notification { get; set; }
    }

    /// <summary>
    /// Checks an edited supplier.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateSupplierRequest : AbstractMessage
    {
        public SupplierForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateSupplierResponse : AbstractMessage
    {
        public NotificationDTO Notification { get; set; }
    }

    /// <summary>
    /// Checks an edited user profile.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateUserProfileRequest : AbstractMessage
    {
        public UserProfileForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateUserProfileResponse : AbstractMessage
    {
        public NotificationDTO Notification { get; set; }
    }

    /// <summary>
    /// Checks an edited user.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateUserRequest : AbstractMessage
    {
        public UserForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateUserResponse : AbstractMessage
    {
        public NotificationDTO Notification { get; set; }
    }

    /// <summary>
    /// Checks the whole VAT collection at once, the same unit that SaveVatRequest stores.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateVatRequest : AbstractMessage
    {
        public VatCollectionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateVatResponse : AbstractMessage
    {
        public NotificationDTO Notification { get; set; }
    }

    /// <summary>
    /// Checks an edited warehouse.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateWarehouseRequest : AbstractMessage
    {
        public WarehouseForEditionDTO Data { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ValidateWarehouseResponse : AbstractMessage
    {
        /// <summary>
        /// A null Notification arrives as null, so readers must handle a missing notification as
        /// well as a filled one.
        /// </summary>
        public NotificationDTO Notification { get; set; }
    }
}
