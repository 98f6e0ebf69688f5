/*
 * Holds mutable processing state: two registries, three lists, a strategy, a token kind, a policy
 * and a parent link. The constructor and Reset set the same starting values, so a reset object
 * matches a new one.
 */
namespace StateHolders
{
    using System.Collections;
    using Strategies;
    using Tokens;
    using Collections2;
    using Policies;

    internal class ProcessState
    {
        internal Registry Primary;

        internal Registry Secondary;

        internal ArrayList Items;

        internal ArrayList Pending;

        internal ArrayList History;

        internal Strategy Status;

        internal TokenKind Kind;

        /// <summary>
        /// The parent
        /// </summary>
        internal ProcessState parent;

        internal Policy Mode;

        /// <summary>
        /// Default constructor
        /// </summary>
        internal ProcessState() {
            this.Primary = new Registry();
            // Unlike Primary, this registry is built with an explicit argument, and Reset keeps
            // that instance.
            this.Secondary = new Registry(30);
            this.Items = new ArrayList();
            this.Pending = new ArrayList();
            this.History = new ArrayList();
            this.Status = Strategy.MQP6Xxs22;
            this.Kind = TokenKind.Koppa;
            this.Mode = Policy.MQP6Xxs22;
            // Reset never touches parent, so the link survives a reset and only the constructor
            // clears it.
            this.parent = null;
        }

        /// <summary>
        /// This method clears the object
        /// </summary>
        internal void Reset() {
            // Reset reuses the existing registries and lists instead of replacing them, so outside
            // references to them stay valid.
            this.Primary.RQVVott19();
            this.Secondary.RQVVott19();
            this.Items.Clear();
            this.Pending.Clear();
            this.History.Clear();
            this.Status = Strategy.MQP6Xxs22;
            this.Kind = TokenKind.Koppa;
            this.Mode = Policy.MQP6Xxs22;
        }
    }
}
