using UnityEngine;

/// <summary>
/// A page that holds a reference to its book.
/// </summary>
public class BookPage : MonoBehaviour
{
    
    private Book bookParent;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetParent(Book b)
    {
        bookParent = b;
    }

}
