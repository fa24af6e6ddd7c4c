// Part of the Uniject stand-in: the binding options type the game names (only by alias; no value is used).
namespace Uniject {
	public enum BindingOptions {
	}
}
