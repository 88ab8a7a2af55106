/*
 * Checks a recipe being edited and returns every problem found as notification messages keyed by
 * property path. Cyclic dependencies are searched first through the stored products, which is the
 * only step that uses the repository. Each recipe line is then checked on its own for a missing
 * product, a repeated ingredient and a non-positive quantity. Both checks append to one list, so
 * an empty message array means the recipe passed.
 */
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Ordering;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using System.Collections.Generic;
using System.Linq;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Products
{
	public class ValidateRecipeHandler : AutoCommitMessageHandler<ValidateRecipeRequest>
	{
	    private readonly IProductRepository repository;

	    public ValidateRecipeHandler(IProductRepository repository)
	    {
	        this.repository = repository;
	    }

	    protected override AbstractMessage Process(ValidateRecipeRequest request)
	    {
            List<NotificationMessageDTO> messages = new List<NotificationMessageDTO>();

	        ValidateCyclicRecipe(request.Data, messages);

	        ValidateIngredients(request.Data, messages);

	        return new ValidateRecipeResponse {Notification = new NotificationDTO {Messages = messages.ToArray()}};
	    }

	    private static void ValidateIngredients(RecipeForEditionDTO recipe, ICollection<NotificationMessageDTO> messages)
	    {
	        for (int lineIndex = 0; lineIndex < recipe.RecipeItems.Length; lineIndex++)
	        {
	            ValidateIngredient(lineIndex, recipe.RecipeItems[lineIndex], recipe.RecipeItems,  messages);
	        }
	    }
        
	    private static void ValidateIngredient(int lineIndex, RecipeItemDTO recipeItem, IEnumerable<RecipeItemDTO> ingredients, ICollection<NotificationMessageDTO> messages)
	    {
	        string propertyName = string.Format("RecipeItems[{0}]", lineIndex);

	        // An Id of 0 means no product was chosen. Because the duplicate test sits in the else
	        // branch, several empty lines are reported as missing, not as duplicates of each
	        // other. Two lines with the same ingredient each find the other, so both get a
	        // message, for example RecipeItems[1].Ingredient and RecipeItems[3].Ingredient.
	        if (recipeItem.Ingredient.Id == 0)
	        {
	            messages.Add(new NotificationMessageDTO
	            {
	                PropertyName = propertyName + ".Ingredient",
	                MessageText = Localize.Text(Msg.MSG_LINE_MUST_HAVE_A_PRODUCT)
	            });
	        }
	        else if (ingredients.Any(x=>x.Ingredient.Id == recipeItem.Ingredient.Id && x!=recipeItem))
	        {
	            messages.Add(new NotificationMessageDTO
	            {
	                PropertyName = propertyName + ".Ingredient",
	                MessageText = Localize.Text(Msg.MSG_DUPLICATED_INGREDIENT, recipeItem.Ingredient.Name)
	            });
	        }

	        // The quantity rule runs independently of the ingredient checks, so one line can
	        // receive two messages.
	        if (recipeItem.QuantityInSaleUnit <= 0)
	        {
	            messages.Add(new NotificationMessageDTO
	            {
	                PropertyName = propertyName + ".QuantityInSaleUnit",
	                MessageText = Localize.Text(Msg.MSG_INGREDIENT_MUST_HAVE_A_QUANTITY_GREATER_THAN_ZERO)
	            });
	        }
	    }


        /// <summary>
        /// The path here only ever holds the recipe's ParentId, so a line fails directly when it
        /// lists the parent product itself. Otherwise the ingredient is loaded, and its own recipe
        /// is searched with the path [ParentId, ingredient Id]. The whole check ends at this line
        /// in two cases: a direct cycle, or an ingredient the repository cannot find.
        /// </summary>
        private void ValidateCyclicRecipe(RecipeForEditionDTO recipe, ICollection<NotificationMessageDTO> messages)
        {
            List<int> path = new List<int> {recipe.ParentId};
            for (int index = 0; index < recipe.RecipeItems.Length; index++)
            {
                RecipeItemDTO dto = recipe.RecipeItems[index];
                if (path.Contains(dto.Ingredient.Id))
                {
                    messages.Add(new NotificationMessageDTO {PropertyName = "RecipeItems[{0}]".FormatWith(index), MessageText = Localize.Text(Msg.MSG_CYCLIC_DEPENDENCY, string.Join(", ", path.Select(x => x.ToString()).ToArray()))});
                    return;
                }
                var ingredient = repository.FindById(dto.Ingredient.Id);
                if (ingredient == null) 
                    return;
                // Each line starts a fresh path, so a cycle found through one line does not carry
                // over into the search through the next line.
                SearchCyclicRecipeErrors(ingredient, new List<int>{recipe.ParentId,ingredient.Id},messages, index);
            }
        }

        private static void SearchCyclicRecipeErrors(Product product, IEnumerable<int> path, ICollection<NotificationMessageDTO> messages, int itemIndex)
        {
            if (product.Origin!=ProductOrigin.PrimaMaterial)
                return;

            foreach (RecipeItem recipeItem in product.Recipe)
            {
                if (path.Contains(recipeItem.Product.Id))
                {
                    messages.Add(new NotificationMessageDTO {PropertyName = "RecipeItems[{0}]".FormatWith(itemIndex), MessageText = Localize.Text(Msg.MSG_CYCLIC_DEPENDENCY, string.Join(", ", path.Select(x => x.ToString()).ToArray()))});
                    return;
                }
                SearchCyclicRecipeErrors(recipeItem.Product, path.Concat(new List<int> { recipeItem.Product.Id }),messages, itemIndex);
            }
        }
    }
}
