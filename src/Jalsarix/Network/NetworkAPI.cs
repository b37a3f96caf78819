/*
 * Bundles one API call's operation, input and output, each created by its parameterless
 * constructor when the bundle is built.
 */
namespace Jalsarix.Network
{
	public class NetworkAPI<Operation,Input,Output> 
		where Operation : APIOperation, new()
		where Input : APIInput, new()
		where Output : APIOutput, new()
	{

		public Operation operation;

		public Input input;

		public Output output;

		public NetworkAPI()
		{
			operation = new Operation();
			input = new Input();
			output = new Output();
		}
			
	}
}
