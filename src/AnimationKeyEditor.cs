/*
 * A dialog that edits the keys of the animation returned by Clone, exposed as Animation. The list
 * on the left shows key times in Animation.Keys order, so a list index is also a key index.
 * Selecting a key loads its values into the number fields with the change handlers detached. Edits
 * then flow back into the key through UpdateKey. For rotation keys, the quaternion fields (X, Y,
 * Z, W) and the three angle fields are kept in step through DecomposeQuaternion and
 * ComposeQuaternion, using the axis order chosen in cmbOrder.
 */
using System;
using System.Windows.Forms;

using EvviRex.Geometry;

namespace EvviRex.ModelConverterX
{
	public partial class AnimationKeyEditor : Form
	{
		private enum AnimationKeyType
		{
			Translation,
			Rotation,
			Scale
		}

		public AnimationKeyEditor(Animation animation)
		{
			InitializeComponent();

			// The combo must be filled before any key is loaded, because the quaternion
			// conversions cast cmbOrder.SelectedItem and would fail on a null selection.
			FillRotationOrderCombo();
			SetUpDownLimits();

			Animation = animation.Clone() as Animation;

			cmbType.Items.Add(AnimationKeyType.Translation);
			cmbType.Items.Add(AnimationKeyType.Rotation);
			cmbType.Items.Add(AnimationKeyType.Scale);

			if( animation.Keys.Count > 0 )
				cmbType.SelectedItem = GetAnimationKeyType(animation.Keys[0]);
			else
				cmbType.SelectedIndex = 0;

			// NumericUpDown throws if the value is outside its range, so a negative length or a
			// length above 100000 fails here.
			txtLength.Value = Convert.ToDecimal(Animation.Length);

			UpdateKeyList();
			UpdateEnabled();
		}

		public Animation Animation { get; }

		private void FillRotationOrderCombo()
		{
			cmbOrder.Items.Clear();
			foreach (AxisRotationOrder order in Enum.GetValues(typeof(AxisRotationOrder)))
				cmbOrder.Items.Add(order);
			cmbOrder.SelectedItem = AxisRotationOrder.XYZ;
		}

		/// <summary>
		/// The designer leaves every Minimum at 0, which would reject negative coordinates. The
		/// angle fields accept only -360 to 360, so a decomposed angle outside that range would
		/// throw when it is assigned.
		/// </summary>
		private void SetUpDownLimits()
		{
			txtX.Minimum = new decimal(-100000);
			txtX.Maximum = new decimal(100000);
			txtY.Minimum = new decimal(-100000);
			txtY.Maximum = new decimal(100000);
			txtZ.Minimum = new decimal(-100000);
			txtZ.Maximum = new decimal(100000);
			txtW.Minimum = new decimal(-100000);
			txtW.Maximum = new decimal(100000);

			txtRotX.Minimum = new decimal(-360);
			txtRotX.Maximum = new decimal(360);
			txtRotY.Minimum = new decimal(-360);
			txtRotY.Maximum = new decimal(360);
			txtRotZ.Minimum = new decimal(-360);
			txtRotZ.Maximum = new decimal(360);
		}

		/// <summary>
		/// The list is rebuilt from the keys in order. The default of -1 selects the first entry,
		/// and a time of 0 or more selects the entry equal to it. For example, with keys at 0, 1
		/// and 3, UpdateKeyList(3) selects the third entry, which in turn fires
		/// LstKeysSelectedIndexChanged and loads that key.
		/// </summary>
		private void UpdateKeyList(double selectedTime = -1)
		{
			lstKeys.Items.Clear();
			foreach (AnimationKey key in Animation.Keys)
				lstKeys.Items.Add(key.Time);
			if (selectedTime == -1 && lstKeys.Items.Count > 0)
				lstKeys.SelectedIndex = 0;
			else if (selectedTime >= 0)
				lstKeys.SelectedItem = selectedTime;
		}

		private void UpdateEnabled()
		{
			cmdRemoveKey.Enabled = lstKeys.SelectedIndex != -1;
			// The type combo is usable only when exactly one key exists and is selected, because
			// CmbTypeSelectedIndexChanged replaces only key 0.
			cmbType.Enabled = lstKeys.Items.Count < 2 && lstKeys.SelectedIndex != -1;
			txtTime.Enabled = lstKeys.SelectedIndex != -1;
			txtX.Enabled = lstKeys.SelectedIndex != -1;
			txtY.Enabled = lstKeys.SelectedIndex != -1;
			txtZ.Enabled = lstKeys.SelectedIndex != -1;
			txtW.Enabled = lstKeys.SelectedIndex != -1;
			txtRotX.Enabled = lstKeys.SelectedIndex != -1;
			txtRotY.Enabled = lstKeys.SelectedIndex != -1;
			txtRotZ.Enabled = lstKeys.SelectedIndex != -1;
			cmdNormalize.Enabled = lstKeys.SelectedIndex != -1;
		}

		/// <summary>
		/// Any key class other than these three throws NotSupportedException.
		/// </summary>
		private AnimationKeyType GetAnimationKeyType(AnimationKey key)
		{
			return key switch
			{
				AnimationKeyTranslation => AnimationKeyType.Translation,
				AnimationKeyRotation => AnimationKeyType.Rotation,
				AnimationKeyScale => AnimationKeyType.Scale,
				_ => throw new NotSupportedException("Animation key type is not supported"),
			};
		}

		/// <summary>
		/// The handlers are detached while the fields are filled. Otherwise setting txtX would
		/// already call UpdateKey and write the new X together with the old Y, Z and W into the
		/// key.
		/// </summary>
		private void LstKeysSelectedIndexChanged(object sender, EventArgs e)
		{
			if (lstKeys.SelectedIndex != -1)
			{
				DisableKeyUpdate();

				AnimationKey key = Animation.Keys[lstKeys.SelectedIndex];
				txtTime.Value = Convert.ToDecimal(key.Time);
				cmbType.SelectedItem = GetAnimationKeyType(key);

				if (key is AnimationKeyTranslation translation)
				{
					txtX.Value = Convert.ToDecimal(translation.X);
					txtY.Value = Convert.ToDecimal(translation.Y);
					txtZ.Value = Convert.ToDecimal(translation.Z);
					lblW.Visible = false;
					txtW.Visible = false;
					lblRotX.Visible = false;
					txtRotX.Visible = false;
					lblRotY.Visible = false;
					txtRotY.Visible = false;
					lblRotZ.Visible = false;
					txtRotZ.Visible = false;
					lblOrder.Visible = false;
					cmbOrder.Visible = false;
					cmdNormalize.Visible = false;
					lblNormalizeWarning.Visible = false;
				}
				else if (key is AnimationKeyRotation rotation)
				{
					// The quaternion components are shown in the X, Y, Z and W fields, in that
					// order. The angle fields are then derived from them.
					txtX.Value = Convert.ToDecimal(rotation.Q0);
					txtY.Value = Convert.ToDecimal(rotation.Q1);
					txtZ.Value = Convert.ToDecimal(rotation.Q2);
					txtW.Value = Convert.ToDecimal(rotation.Q3);
					DecomposeQuaternion();
					CheckNormalization();
					lblW.Visible = true;
					txtW.Visible = true;
					lblRotX.Visible = true;
					txtRotX.Visible = true;
					lblRotY.Visible = true;
					txtRotY.Visible = true;
					lblRotZ.Visible = true;
					txtRotZ.Visible = true;
					lblOrder.Visible = true;
					cmbOrder.Visible = true;
					cmdNormalize.Visible = true;
				}
				else if (key is AnimationKeyScale scale)
				{
					txtX.Value = Convert.ToDecimal(scale.X);
					txtY.Value = Convert.ToDecimal(scale.Y);
					txtZ.Value = Convert.ToDecimal(scale.Z);
					lblW.Visible = false;
					txtW.Visible = false;
					lblRotX.Visible = false;
					txtRotX.Visible = false;
					lblRotY.Visible = false;
					txtRotY.Visible = false;
					lblRotZ.Visible = false;
					txtRotZ.Visible = false;
					lblOrder.Visible = false;
					cmbOrder.Visible = false;
					cmdNormalize.Visible = false;
					lblNormalizeWarning.Visible = false;
				}

				EnableKeyUpdate();
			}
			UpdateEnabled();
		}

		/// <summary>
		/// This must always be paired with EnableKeyUpdate, or handlers stay off or run twice. The
		/// designer never attaches the cmbOrder handler, so removing it here is a no-op until the
		/// first EnableKeyUpdate call attaches it.
		/// </summary>
		private void DisableKeyUpdate()
		{
			txtTime.ValueChanged -= TxtTimeValueChanged;
			txtX.ValueChanged -= TxtXyzwValueChanged;
			txtY.ValueChanged -= TxtXyzwValueChanged;
			txtZ.ValueChanged -= TxtXyzwValueChanged;
			txtW.ValueChanged -= TxtXyzwValueChanged;
			cmbType.SelectedIndexChanged -= CmbTypeSelectedIndexChanged;
			txtRotX.ValueChanged -= TxtRotXyzValueChanged;
			txtRotY.ValueChanged -= TxtRotXyzValueChanged;
			txtRotZ.ValueChanged -= TxtRotXyzValueChanged;
			cmbOrder.SelectedIndexChanged -= cmbOrder_SelectedIndexChanged;
		}

		private void EnableKeyUpdate()
		{
			txtTime.ValueChanged += TxtTimeValueChanged;
			txtX.ValueChanged += TxtXyzwValueChanged;
			txtY.ValueChanged += TxtXyzwValueChanged;
			txtZ.ValueChanged += TxtXyzwValueChanged;
			txtW.ValueChanged += TxtXyzwValueChanged;
			cmbType.SelectedIndexChanged += CmbTypeSelectedIndexChanged;
			txtRotX.ValueChanged += TxtRotXyzValueChanged;
			txtRotY.ValueChanged += TxtRotXyzValueChanged;
			txtRotZ.ValueChanged += TxtRotXyzValueChanged;
			cmbOrder.SelectedIndexChanged += cmbOrder_SelectedIndexChanged;
		}

		/// <summary>
		/// Shows the warning when the four fields give a length that differs from 1 by more than
		/// 1e-5.
		/// </summary>
		private void CheckNormalization()
		{
			Vector vector = new(4);
			vector.Data[0] = Convert.ToDouble(txtX.Value);
			vector.Data[1] = Convert.ToDouble(txtY.Value);
			vector.Data[2] = Convert.ToDouble(txtZ.Value);
			vector.Data[3] = Convert.ToDouble(txtW.Value);
			lblNormalizeWarning.Visible = Math.Abs(vector.Length() - 1) > 1e-5;
		}

		private void CmdCancelClick(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void CmdOkClick(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// A new key goes at time 0 in an empty animation, and otherwise at one past
		/// Animation.GetLength(). For example, if GetLength() returns 4, the new key is at 5 and
		/// the length field is raised to 5 if it is smaller. The new key gets neutral defaults:
		/// zero translation, rotation (0, 0, 0, 1), and unit scale.
		/// </summary>
		private void CmdAddKeyClick(object sender, EventArgs e)
		{
			double time = 0;
			if (Animation.Keys.Count > 0)
				time = Animation.GetLength() + 1;

			AnimationKey key = cmbType.SelectedItem switch
			{
				AnimationKeyType.Translation => new AnimationKeyTranslation(time, 0, 0, 0),
				AnimationKeyType.Rotation => new AnimationKeyRotation(time, 0, 0, 0, 1),
				AnimationKeyType.Scale => new AnimationKeyScale(time, 1, 1, 1),
				_ => throw new NotSupportedException("Animation key type is not supported"),
			};

			Animation.AddKey(key, true);
			txtLength.Value = Math.Max(txtLength.Value, Convert.ToDecimal(time));
			// Selecting the new key by its time loads it into the fields.
			UpdateKeyList(time);
		}

		/// <summary>
		/// The button is enabled only while a key is selected, so the index is never -1 here.
		/// Afterwards the first remaining key, if any, is selected.
		/// </summary>
		private void CmdRemoveKeyClick(object sender, EventArgs e)
		{
			Animation.RemoveKeyAt(lstKeys.SelectedIndex);
			UpdateKeyList();
			UpdateEnabled();
		}

		/// <summary>
		/// All five fields are passed to the key, W included, even when W is hidden for translation
		/// and scale keys. The time is read before sorting so that the list can reselect the same
		/// key after it moves. For example, with keys at 0, 2 and 4, changing 0 to 3 gives the
		/// order 2, 3, 4, and the key at 3 ends up selected at index 1.
		/// </summary>
		private void UpdateKey(bool sort = false)
		{
			AnimationKey key = Animation.Keys[lstKeys.SelectedIndex];
			key.UpdateValues(Convert.ToDouble(txtTime.Value),
				Convert.ToDouble(txtX.Value), Convert.ToDouble(txtY.Value), Convert.ToDouble(txtZ.Value),
				Convert.ToDouble(txtW.Value));

			double currentTime = key.Time;

			if (sort)
			{
				Animation.SortKeys();
				UpdateKeyList(currentTime);
			}
		}

		private void TxtTimeValueChanged(object sender, EventArgs e)
		{
			UpdateKey(true);
			// The length grows to cover the edited time but is never reduced here.
			txtLength.Value = Math.Max(txtLength.Value, txtTime.Value);
		}

		private void TxtXyzwValueChanged(object sender, EventArgs e)
		{
			UpdateKey();
			if (GetAnimationKeyType(Animation.Keys[lstKeys.SelectedIndex]) == AnimationKeyType.Rotation)
			{
				// Detached so that setting the angle fields does not trigger ComposeQuaternion,
				// which would rewrite the quaternion fields from rounded angles and fire this
				// handler again.
				DisableKeyUpdate();
				DecomposeQuaternion();
				CheckNormalization();
				EnableKeyUpdate();
			}
		}

		/// <summary>
		/// Replaces key 0 with a key of the chosen type at the same time. The old values are
		/// dropped and the defaults from CmdAddKeyClick are used.
		/// </summary>
		private void CmbTypeSelectedIndexChanged(object sender, EventArgs e)
		{
			if (Animation.Keys.Count > 0)
			{
				AnimationKey key;
				AnimationKeyType type = (AnimationKeyType)cmbType.SelectedItem;

				if (type == AnimationKeyType.Translation)
					key = new AnimationKeyTranslation(Animation.Keys[0].Time, 0, 0, 0);
				else if (type == AnimationKeyType.Rotation)
					key = new AnimationKeyRotation(Animation.Keys[0].Time, 0, 0, 0, 1);
				else if (type == AnimationKeyType.Scale)
					key = new AnimationKeyScale(Animation.Keys[0].Time, 1, 1, 1);
				else
					throw new NotSupportedException($"Key type {type} is not supported");
				Animation.RemoveKeyAt(0);
				Animation.AddKey(key, true);
				UpdateKeyList(Animation.Keys[0].Time);
			}
		}

		/// <summary>
		/// Angle edits rebuild the quaternion fields and then write them to the key. Detaching
		/// keeps those field changes from decomposing back into the angle fields.
		/// </summary>
		private void TxtRotXyzValueChanged(object sender, EventArgs e)
		{
			DisableKeyUpdate();
			ComposeQuaternion();
			UpdateKey();
			EnableKeyUpdate();
		}

		/// <summary>
		/// Reads the quaternion from the four fields and expresses it as three angles in the
		/// selected axis order.
		/// </summary>
		private void DecomposeQuaternion()
		{
			Transformation trans = new();
			trans.SetRotation(Convert.ToDouble(txtX.Value), Convert.ToDouble(txtY.Value),
				Convert.ToDouble(txtZ.Value), Convert.ToDouble(txtW.Value));
			Vector3D rotation = trans.GetRotation((AxisRotationOrder)cmbOrder.SelectedItem);
			txtRotX.Value = Convert.ToDecimal(rotation.X);
			txtRotY.Value = Convert.ToDecimal(rotation.Y);
			txtRotZ.Value = Convert.ToDecimal(rotation.Z);
		}

		/// <summary>
		/// Builds the quaternion from the three angles in the selected axis order and writes it
		/// into X, Y, Z and W.
		/// </summary>
		private void ComposeQuaternion()
		{
			Transformation trans = new();
			trans.SetRotation(Convert.ToDouble(txtRotX.Value), Convert.ToDouble(txtRotY.Value),
				Convert.ToDouble(txtRotZ.Value), (AxisRotationOrder)cmbOrder.SelectedItem);
			Vector quaternion = trans.GetRotationAsQuaternion();
			txtX.Value = Convert.ToDecimal(quaternion.Data[0]);
			txtY.Value = Convert.ToDecimal(quaternion.Data[1]);
			txtZ.Value = Convert.ToDecimal(quaternion.Data[2]);
			txtW.Value = Convert.ToDecimal(quaternion.Data[3]);
		}

		/// <summary>
		/// Divides all four components by the quaternion length, e.g. (0, 0, 0, 2) becomes (0, 0,
		/// 0, 1), and writes them into the key. Four zeros have no length and stay as they are.
		/// </summary>
		private void CmdNormalizeClick(object sender, EventArgs e)
		{
			Vector quaternion = new(4);
			quaternion.Data[0] = Convert.ToDouble(txtX.Value);
			quaternion.Data[1] = Convert.ToDouble(txtY.Value);
			quaternion.Data[2] = Convert.ToDouble(txtZ.Value);
			quaternion.Data[3] = Convert.ToDouble(txtW.Value);
			double length = quaternion.Length();
			if (length == 0)
				return;

			DisableKeyUpdate();
			txtX.Value = Convert.ToDecimal(quaternion.Data[0] / length);
			txtY.Value = Convert.ToDecimal(quaternion.Data[1] / length);
			txtZ.Value = Convert.ToDecimal(quaternion.Data[2] / length);
			txtW.Value = Convert.ToDecimal(quaternion.Data[3] / length);
			DecomposeQuaternion();
			CheckNormalization();
			UpdateKey();
			EnableKeyUpdate();
		}

		/// <summary>
		/// The angles stay as they are and are reinterpreted in the new order, so the quaternion
		/// and the key change.
		/// </summary>
		private void cmbOrder_SelectedIndexChanged(object sender, EventArgs e)
		{
			DisableKeyUpdate();
			ComposeQuaternion();
			UpdateKey();
			EnableKeyUpdate();
		}

		/// <summary>
		/// Writes straight to the animation. Setting the field in the constructor also passes
		/// through here.
		/// </summary>
		private void txtLength_ValueChanged(object sender, EventArgs e)
		{
			Animation.Length = Convert.ToDouble(txtLength.Value);
		}
	}
}
