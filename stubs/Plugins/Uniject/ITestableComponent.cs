// Part of the Uniject stand-in: what every testable component shows of itself.
namespace Uniject {
	public interface ITestableComponent {
		TestableGameObject Obj { get; }

		bool Enabled { get; set; }
	}
}
