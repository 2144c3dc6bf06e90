/*
 * Holds a goal, a progress count and a condition parameter type for transport through Sfs2X and
 * Json.NET. The parameter type is kept as a raw int. The enum constructor and the ParameterType
 * property cast at that boundary, while the int constructor and getParameterType/setParameterType
 * pass the int straight through. Equality and hashing use all three ints.
 */
using System;
using Sfs2X.Protocol.Serialization;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.dto {
	public class ItemCondition : SerializableSFSType {
		public ItemCondition()
			: base() {
		}

		public ItemCondition(int goal, int progress, ConditionParameterType parameterType)
			: base() {
			this.goal = goal;
			this.progress = progress;
			this.parameterType = (int)parameterType;
		}

		public ItemCondition(int goal, int progress, int parameterType)
			: base() {
			this.goal = goal;
			this.progress = progress;
			this.parameterType = parameterType;
		}

		private Int32 goal;
		private Int32 progress;
		private Int32 parameterType;

		[JsonProperty("goal")]
		public int Goal {
			get {
				return goal;
			}

			set {
				this.goal = value;
			}
		}

		[JsonProperty("progress")]
		public int Progress {
			get {
				return progress;
			}

			set {
				this.progress = value;
			}
		}

		[JsonProperty("parameterType")]
		public ConditionParameterType ParameterType {
			get {
				// The cast does no range check. Any stored int, including one set through
				// setParameterType, comes back as a ConditionParameterType even if no named member
				// has that value.
				return (ConditionParameterType)this.parameterType;
			}
			set {
				this.parameterType = (int)value;
			}
		}

		//GETTERS AND SETTERS
		public int getGoal() {
			return goal;
		}

		public void setGoal(int value) {
			this.goal = value;
		}

		public int getProgress() {
			return progress;
		}

		public void setProgress(int value) {
			this.progress = value;
		}

		public int getParameterType() {
			return parameterType;
		}

		public void setParameterType(int value) {
			this.parameterType = value;
		}

		public override Boolean Equals(Object obj) {
			if (ReferenceEquals(null, obj))
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			if (obj.GetType() != this.GetType())
				return false;
			return Equals((ItemCondition)obj);
		}

		protected Boolean Equals(ItemCondition other) {
			// All three fields are plain ints compared by value, so two conditions built
			// separately with the same numbers are equal.
			return goal == other.goal && progress == other.progress && parameterType == other.parameterType;
		}

		public override int GetHashCode() {
			unchecked {
				int hashCode = 0;
				hashCode = (hashCode * 397) ^ (goal != 0 ? goal.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (progress != 0 ? progress.GetHashCode() : 0);
				// Example: goal 3, progress 1 and parameterType 2 give 3, then 3*397 ^ 1 = 1190,
				// then 1190*397 ^ 2 = 472428. A zero field adds 0, which is what int.GetHashCode
				// would give anyway.
				hashCode = (hashCode * 397) ^ (parameterType != 0 ? parameterType.GetHashCode() : 0);
				return hashCode;
			}
		}

	}
}
