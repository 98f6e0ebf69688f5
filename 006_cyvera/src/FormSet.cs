internal sealed class FormSet : ObjectBase
{
    private readonly Document2 document;

    internal FormSet(Document2 document)
    {
        this.document = document;
    }

    internal override ObjectOwner? GetPropertyStore()
    {
        return (PdfDictionary?)DictionaryAccess.GetIndirectValue(document.Properties(), PdfName.ViewerPreferences, true, new ObjectKind[] { ObjectKind.Dictionary });
    }

    internal override ObjectOwner? CreatePropertyStore()
    {
        var store = PdfDictionary.Create();
        document.Properties()[PdfName.ViewerPreferences] = store.ToPdf(true);
        return store;
    }

    public bool HasBorder()
    {
        PdfDictionary? preferences = GetPropertyStore() as PdfDictionary;
        return preferences != null
            && DictionaryAccess.GetValueOrDefault<BooleanObject>(preferences, PdfName.HideToolbar, BooleanObject.ForFalse()).GetValue();
    }

    public void SetBorder(bool value)
    {
        if (!value)
        {
            (GetPropertyStore() as PdfDictionary)?.Remove(PdfName.HideToolbar);
        }
        else
        {
            if (GetPropertyStore() == null)
            {
                CreatePropertyStore();
            }

            NodeExtensions.ToKa(this)[PdfName.HideToolbar] = BooleanObject.FromBool(value);
        }
    }

    public bool IsLocked()
    {
        PdfDictionary? preferences = (GetPropertyStore() as PdfDictionary);
        return preferences != null && PdfName.R2L.Equals(DictionaryAccess.GetValueOrDefault<PdfName>(preferences, PdfName.Direction, PdfName.Empty));
    }

    public void SetLocked(bool value)
    {
        if (!value)
        {
            (GetPropertyStore() as PdfDictionary)?.Remove(PdfName.Direction);
        }
        else
        {
            if (GetPropertyStore() == null)
            {
                CreatePropertyStore();
            }

            NodeExtensions.ToKa(this)[PdfName.Direction] = PdfName.R2L;
        }
    }

    public bool IsVisible()
    {
        PdfDictionary? preferences = GetPropertyStore() as PdfDictionary;
        return preferences != null
            && DictionaryAccess.GetValueOrDefault<BooleanObject>(preferences, PdfName.HideMenubar, BooleanObject.ForFalse()).GetValue();
    }

    public void SetVisible(bool value)
    {
        if (!value)
        {
            (GetPropertyStore() as PdfDictionary)?.Remove(PdfName.HideMenubar);
        }
        else
        {
            if (GetPropertyStore() == null)
            {
                CreatePropertyStore();
            }

            NodeExtensions.ToKa(this)[PdfName.HideMenubar] = BooleanObject.FromBool(value);
        }
    }

    public bool IsEditable()
    {
        PdfDictionary? preferences = (GetPropertyStore() as PdfDictionary);
        return preferences != null
            && DictionaryAccess.GetValueOrDefault<BooleanObject>(preferences, PdfName.HideWindowUI, BooleanObject.ForFalse()).GetValue();
    }

    public void SetEditable(bool value)
    {
        if (!value)
        {
            (GetPropertyStore() as PdfDictionary)?.Remove(PdfName.HideWindowUI);
        }
        else
        {
            if (GetPropertyStore() == null)
            {
                CreatePropertyStore();
            }

            NodeExtensions.ToKa(this)[PdfName.HideWindowUI] = BooleanObject.FromBool(value);
        }
    }

    public bool IsSelected()
    {
        PdfDictionary? preferences = (GetPropertyStore() as PdfDictionary);
        return preferences != null
            && DictionaryAccess.GetValueOrDefault<BooleanObject>(preferences, PdfName.FitWindow, BooleanObject.ForFalse()).GetValue();
    }

    public void SetSelected(bool value)
    {
        if (!value)
        {
            (GetPropertyStore() as PdfDictionary)?.Remove(PdfName.FitWindow);
        }
        else
        {
            if (GetPropertyStore() == null)
            {
                CreatePropertyStore();
            }

            NodeExtensions.ToKa(this)[PdfName.FitWindow] = BooleanObject.FromBool(value);
        }
    }

    public bool IsPinned()
    {
        PdfDictionary? preferences = (GetPropertyStore() as PdfDictionary);
        return preferences != null
            && DictionaryAccess.GetValueOrDefault<BooleanObject>(preferences, PdfName.CenterWindow, BooleanObject.ForFalse()).GetValue();
    }

    public void SetPinned(bool value)
    {
        if (!value)
        {
            (GetPropertyStore() as PdfDictionary)?.Remove(PdfName.CenterWindow);
        }
        else
        {
            if (GetPropertyStore() == null)
            {
                CreatePropertyStore();
            }

            NodeExtensions.ToKa(this)[PdfName.CenterWindow] = BooleanObject.FromBool(value);
        }
    }

    public bool IsReadOnly()
    {
        PdfDictionary? preferences = (GetPropertyStore() as PdfDictionary);
        return preferences != null
            && DictionaryAccess.GetValueOrDefault<BooleanObject>(preferences, PdfName.DisplayDocTitle, BooleanObject.ForFalse()).GetValue();
    }

    public void SetReadOnly(bool value)
    {
        if (!value)
        {
            (GetPropertyStore() as PdfDictionary)?.Remove(PdfName.DisplayDocTitle);
        }
        else
        {
            if (GetPropertyStore() == null)
            {
                CreatePropertyStore();
            }

            NodeExtensions.ToKa(this)[PdfName.DisplayDocTitle] = BooleanObject.FromBool(value);
        }
    }

    public PageModeType GetCapKind()
    {
        PdfDictionary? preferences = (GetPropertyStore() as PdfDictionary);
        if (preferences != null)
        {
            PdfName? mode = DictionaryAccess.GetIndirectValue(preferences, PdfName.NonFullScreenPageMode, true, new ObjectKind[] { ObjectKind.Name }) as PdfName;
            if (mode != null)
            {
                if (PdfName.UseOutlines.Equals(mode))
                {
                    return PageModeType.UseOutlines;
                }
                else if (PdfName.UseThumbs.Equals(mode))
                {
                    return PageModeType.UseThumbs;
                }
                else if (PdfName.UseOC.Equals(mode))
                {
                    return PageModeType.UseOC;
                }
                else if (PdfName.FullScreen.Equals(mode))
                {
                    return PageModeType.FullScreen;
                }
            }
        }

        return PageModeType.UseNone;
    }

    public void SetCapKind(PageModeType value)
    {
        switch (value)
        {
            case PageModeType.UseOutlines:
                if (GetPropertyStore() == null)
                {
                    CreatePropertyStore();
                }

                NodeExtensions.ToKa(this)[PdfName.NonFullScreenPageMode] = PdfName.UseOutlines;
                break;

            case PageModeType.UseThumbs:
                if (GetPropertyStore() == null)
                {
                    CreatePropertyStore();
                }

                NodeExtensions.ToKa(this)[PdfName.NonFullScreenPageMode] = PdfName.UseThumbs;
                break;

            case PageModeType.UseOC:
                if (GetPropertyStore() == null)
                {
                    CreatePropertyStore();
                }

                NodeExtensions.ToKa(this)[PdfName.NonFullScreenPageMode] = PdfName.UseOC;
                break;

            case PageModeType.FullScreen:
                if (GetPropertyStore() == null)
                {
                    CreatePropertyStore();
                }

                NodeExtensions.ToKa(this)[PdfName.NonFullScreenPageMode] = PdfName.FullScreen;
                break;

            default:
                (GetPropertyStore() as PdfDictionary)?.Remove(PdfName.NonFullScreenPageMode);
                break;
        }
    }

    public ArrowKind3 GetStartArrow()
    {
        PdfDictionary? preferences = (GetPropertyStore() as PdfDictionary);
        if (preferences != null)
        {
            PdfName? box = DictionaryAccess.GetIndirectValue(preferences, PdfName.ViewArea, true, new ObjectKind[] { ObjectKind.Name }) as PdfName;
            if (box != null)
            {
                if (PdfName.MediaBox.Equals(box))
                {
                    return ArrowKind3.MediaBox;
                }
                else if (PdfName.BleedBox.Equals(box))
                {
                    return ArrowKind3.BleedBox;
                }
                else if (PdfName.TrimBox.Equals(box))
                {
                    return ArrowKind3.TrimBox;
                }
                else if (PdfName.ArtBox.Equals(box))
                {
                    return ArrowKind3.ArtBox;
                }
            }
        }

        return ArrowKind3.CropBox;
    }

    public void SetStartArrow(ArrowKind3 value)
    {
        if (value == ArrowKind3.CropBox)
        {
            (GetPropertyStore() as PdfDictionary)?.Remove(PdfName.ViewArea);
            return;
        }

        if (GetPropertyStore() == null)
        {
            CreatePropertyStore();
        }

        switch (value) 
        {
            case ArrowKind3.MediaBox:
                NodeExtensions.ToKa(this)[PdfName.ViewArea] = PdfName.MediaBox;
                break;

            case ArrowKind3.BleedBox:
                NodeExtensions.ToKa(this)[PdfName.ViewArea] = PdfName.BleedBox;
                break;

            case ArrowKind3.TrimBox:
                NodeExtensions.ToKa(this)[PdfName.ViewArea] = PdfName.TrimBox;
                break;

            case ArrowKind3.ArtBox:
                NodeExtensions.ToKa(this)[PdfName.ViewArea] = PdfName.ArtBox;
                break;
        }
    }

    public ArrowKind3 GetEndArrow()
    {
        PdfDictionary? preferences = (GetPropertyStore() as PdfDictionary);
        if (preferences != null)
        {
            PdfName? box = DictionaryAccess.GetIndirectValue(preferences, PdfName.ViewClip, true, new ObjectKind[] { ObjectKind.Name }) as PdfName;
            if (box != null)
            {
                if (PdfName.MediaBox.Equals(box))
                {
                    return ArrowKind3.MediaBox;
                }
                else if (PdfName.BleedBox.Equals(box))
                {
                    return ArrowKind3.BleedBox;
                }
                else if (PdfName.TrimBox.Equals(box))
                {
                    return ArrowKind3.TrimBox;
                }
                else if (PdfName.ArtBox.Equals(box))
                {
                    return ArrowKind3.ArtBox;
                }
            }
        }

        return ArrowKind3.CropBox;
    }

    public void SetEndArrow(ArrowKind3 value)
    {
        if (value == ArrowKind3.CropBox)
        {
            (GetPropertyStore() as PdfDictionary)?.Remove(PdfName.ViewClip);
            return;
        }

        if (GetPropertyStore() == null)
        {
            CreatePropertyStore();
        }

        switch (value)
        {
            case ArrowKind3.MediaBox:
                NodeExtensions.ToKa(this)[PdfName.ViewClip] = PdfName.MediaBox;
                break;

            case ArrowKind3.BleedBox:
                NodeExtensions.ToKa(this)[PdfName.ViewClip] = PdfName.BleedBox;
                break;

            case ArrowKind3.TrimBox:
                NodeExtensions.ToKa(this)[PdfName.ViewClip] = PdfName.TrimBox;
                break;

            case ArrowKind3.ArtBox:
                NodeExtensions.ToKa(this)[PdfName.ViewClip] = PdfName.ArtBox;
                break;
        }
    }

    public bool IsFilled()
    {
        PdfDictionary? preferences = (GetPropertyStore() as PdfDictionary);
        return preferences == null || !PdfName.None.Equals(DictionaryAccess.GetValueOrDefault<PdfName>(preferences, PdfName.PrintScaling, PdfName.Empty));
    }

    public void SetFilled(bool value)
    {
        if (value)
        {
            (GetPropertyStore() as PdfDictionary)?.Remove(PdfName.PrintScaling);
            return;
        }

        if (GetPropertyStore() == null)
        {
            CreatePropertyStore();
        }

        NodeExtensions.ToKa(this)[PdfName.PrintScaling] = PdfName.None;
    }

    public ArrowKind3 GetJoinKind()
    {
        PdfDictionary? preferences = (GetPropertyStore() as PdfDictionary);
        if (preferences != null)
        {
            PdfName? box = DictionaryAccess.GetIndirectValue(preferences, PdfName.PrintArea, true, new ObjectKind[] { ObjectKind.Name }) as PdfName;
            if (box != null)
            {
                if (PdfName.MediaBox.Equals(box))
                {
                    return ArrowKind3.MediaBox;
                }
                else if (PdfName.BleedBox.Equals(box))
                {
                    return ArrowKind3.BleedBox;
                }
                else if (PdfName.TrimBox.Equals(box))
                {
                    return ArrowKind3.TrimBox;
                }
                else if (PdfName.ArtBox.Equals(box))
                {
                    return ArrowKind3.ArtBox;
                }
            }
        }

        return ArrowKind3.CropBox;
    }

    public void SetJoinKind(ArrowKind3 value)
    {
        if (value == ArrowKind3.CropBox)
        {
            (GetPropertyStore() as PdfDictionary)?.Remove(PdfName.PrintArea);
            return;
        }

        if (GetPropertyStore() == null)
        {
            CreatePropertyStore();
        }

        switch (value)
        {
            case ArrowKind3.MediaBox:
                NodeExtensions.ToKa(this)[PdfName.PrintArea] = PdfName.MediaBox;
                break;

            case ArrowKind3.BleedBox:
                NodeExtensions.ToKa(this)[PdfName.PrintArea] = PdfName.BleedBox;
                break;

            case ArrowKind3.TrimBox:
                NodeExtensions.ToKa(this)[PdfName.PrintArea] = PdfName.TrimBox;
                break;

            case ArrowKind3.ArtBox:
                NodeExtensions.ToKa(this)[PdfName.PrintArea] = PdfName.ArtBox;
                break;
        }
    }

    public ArrowKind3 GetDashKind()
    {
        PdfDictionary? preferences = (GetPropertyStore() as PdfDictionary);
        if (preferences != null)
        {
            PdfName? box = DictionaryAccess.GetIndirectValue(preferences, PdfName.PrintClip, true, new ObjectKind[] { ObjectKind.Name }) as PdfName;
            if (box != null)
            {
                if (PdfName.MediaBox.Equals(box))
                {
                    return ArrowKind3.MediaBox;
                }
                else if (PdfName.BleedBox.Equals(box))
                {
                    return ArrowKind3.BleedBox;
                }
                else if (PdfName.TrimBox.Equals(box))
                {
                    return ArrowKind3.TrimBox;
                }
                else if (PdfName.ArtBox.Equals(box))
                {
                    return ArrowKind3.ArtBox;
                }
            }
        }

        return ArrowKind3.CropBox;
    }

    public void SetDashKind(ArrowKind3 value)
    {
        if (value == ArrowKind3.CropBox)
        {
            (GetPropertyStore() as PdfDictionary)?.Remove(PdfName.PrintClip);
            return;
        }

        if (GetPropertyStore() == null)
        {
            CreatePropertyStore();
        }

        switch (value)
        {
            case ArrowKind3.MediaBox:
                NodeExtensions.ToKa(this)[PdfName.PrintClip] = PdfName.MediaBox;
                break;

            case ArrowKind3.BleedBox:
                NodeExtensions.ToKa(this)[PdfName.PrintClip] = PdfName.BleedBox;
                break;

            case ArrowKind3.TrimBox:
                NodeExtensions.ToKa(this)[PdfName.PrintClip] = PdfName.TrimBox;
                break;

            case ArrowKind3.ArtBox:
                NodeExtensions.ToKa(this)[PdfName.PrintClip] = PdfName.ArtBox;
                break;
        }
    }

    public void ClearStyle()
    {
        document.Properties().Remove(PdfName.ViewerPreferences);
    }
}
