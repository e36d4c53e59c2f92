namespace QUAMEBEX.Data {
	public abstract class SIModuleOptions {

		// marked protected instead of private to remove compiler warning 'class only has private constructor and no instance can be created"
		protected SIModuleOptions() {
		}
	}
}
