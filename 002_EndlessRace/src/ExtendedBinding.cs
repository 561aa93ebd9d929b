/*
 * Binds a widget to the data-context property at Path, trying string, int, float, double, decimal
 * and DateTime. Awake seeds the dictionary with all six types as keys. UpdateBinding unbinds,
 * looks up each typed property, subscribes to those found and pushes the current value. OnChange
 * formats that value with LocalizedFormat, raises OnValueChange and hands the text to
 * ApplyNewValue for subclasses to display.
 */
using System;
using EZData;
using UnityEngine;

public class ExtendedBinding : NguiBinding
{
    public delegate void OnValueChangeDelegate(string newValue);

    /// <summary>
    /// Composite format with one argument, e.g. "{0} m" turns 5 into "5 m".
    /// </summary>
    public string Format = "{0}";

    private bool _ignoreChanges = false;
    /// <summary>
    /// Every key must exist before UpdateBinding or OnChange index it, which Awake ensures; a null
    /// value means that type is unbound.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<Type, Property> _properties = new System.Collections.Generic.Dictionary<Type, Property>();

    public event OnValueChangeDelegate OnValueChange;

    /// <summary>
    /// Subclasses can override this to supply a translated format.
    /// </summary>
    protected virtual string LocalizedFormat { get { return Format; } }

    public override void Awake()
    {
        base.Awake();

        _properties.Add(typeof(string), null);
        _properties.Add(typeof(int), null);
        _properties.Add(typeof(float), null);
        _properties.Add(typeof(double), null);
        _properties.Add(typeof(decimal), null);
        _properties.Add(typeof(DateTime), null);
    }

    protected override void Unbind()
    {
        // Detaches and nulls the first bound property it finds, then stops; the break also avoids
        // continuing to enumerate a dictionary just modified.
        foreach (var pair in _properties)
        {
            if (pair.Value != null)
            {
                pair.Value.OnChange -= OnChange;
                _properties[pair.Key] = null;

                break;
            }
        }
    }

    public override void UpdateBinding()
    {
        Unbind();

        NguiDataContext context = GetContext(Path);

        // With no context the method returns with nothing bound, since Unbind already ran.
        if (context == null)
        {
            Debug.LogWarning("NguiTextBinding.UpdateBinding - context is null");

            return;
        }

        // A null lookup result leaves that type unbound and skipped below.
        _properties[typeof(string)] = context.FindProperty<string>(Path, this);
        _properties[typeof(int)] = context.FindProperty<int>(Path, this);
        _properties[typeof(float)] = context.FindProperty<float>(Path, this);
        _properties[typeof(double)] = context.FindProperty<double>(Path, this);
        _properties[typeof(decimal)] = context.FindProperty<decimal>(Path, this);
        _properties[typeof(DateTime)] = context.FindProperty<DateTime>(Path, this);

        foreach (var pair in _properties)
        {
            if (pair.Value != null)
            {
                pair.Value.OnChange += OnChange;
            }
        }

        // Pushes the current value right away instead of waiting for the first change.
        OnChange();
    }

    protected override void OnChange()
    {
        if (_ignoreChanges)
        {
            return;
        }

        // Types are checked in order and a later bound property overwrites an earlier result, e.g.
        // int beats string; with none bound the text is empty.
        string value = string.Empty;

        if (_properties[typeof(string)] != null)
        {
            value = string.Format(LocalizedFormat, ((Property<string>)_properties[typeof(string)]).GetValue());
        }

        if (_properties[typeof(int)] != null)
        {
            value = string.Format(LocalizedFormat, ((Property<int>)_properties[typeof(int)]).GetValue());
        }

        if (_properties[typeof(float)] != null)
        {
            value = string.Format(LocalizedFormat, ((Property<float>)_properties[typeof(float)]).GetValue());
        }

        if (_properties[typeof(double)] != null)
        {
            value = string.Format(LocalizedFormat, ((Property<double>)_properties[typeof(double)]).GetValue());
        }

        if (_properties[typeof(decimal)] != null)
        {
            value = string.Format(LocalizedFormat, ((Property<decimal>)_properties[typeof(decimal)]).GetValue());
        }

        if (_properties[typeof(DateTime)] != null)
        {
            value = string.Format(LocalizedFormat, ((Property<DateTime>)_properties[typeof(DateTime)]).GetValue());
        }

        // Listeners get the formatted text before ApplyNewValue runs.
        if (OnValueChange != null)
        {
            OnValueChange(value);
        }

        ApplyNewValue(value);
    }

    protected virtual void ApplyNewValue(string newValue)
    {
    }
}
